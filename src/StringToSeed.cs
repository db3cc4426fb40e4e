/*
 * Turns seed text into an int. Text that parses as a whole number is used as is. Any other text is
 * built from the decimal digits of its ASCII bytes.
 */
using UnityEngine;
using System;
using System.Text;

public static class StringToSeed

{
    public static int returnSeed(string input)
    {
        int seed = 0;
        int inputSeed;

        bool isInt = int.TryParse(input, out inputSeed);

        if (isInt)
        {
            seed = inputSeed;
        }
        else
        {

            byte[] bit = Encoding.ASCII.GetBytes(input);
            string stream = string.Empty;
            int i = 0;
            foreach (byte bits in bit)
            {
                i++;
                // Bytes are appended as decimal text, so bytes 65, 66 and 67 build "656667", which
                // is added to the seed once three bytes are in.
                stream += bits;
                if (i > 2)
                {
                    i = 0;
                    seed += Int32.Parse(stream);
                    // Taking away Int32.MaxValue whenever the sum turns positive keeps the seed at
                    // or below zero, so the next add of at most 127127127 cannot overflow.
                    if (seed > 0)
                        seed -= Int32.MaxValue;
                    stream = string.Empty;
                }

            }
            if (stream != string.Empty)
            {
                int seedRest = Int32.MaxValue - Int32.Parse(stream);
                if (seedRest > seed)
                {
                    seed += Int32.Parse(stream);
                }
                else { seed -= Int32.Parse(stream); }
            }
        }

        return seed;


    }
}
