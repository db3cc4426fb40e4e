using System.Collections.Generic;
using UnityEngine;

public static class Utility
{
    #region Structs

    [System.Serializable]
    public struct ColorHSV
    {
        public float hue, saturation, value;

        public ColorHSV(float h, float s, float v)
        {
            hue = h;
            saturation = s;
            value = v;
        }
    }

    [System.Serializable]
    public struct Bool3
    {
        public bool x, y, z;
    }

    [System.Serializable]
    public struct Bool4
    {
        public bool x, y, z, c;
    }

    [System.Serializable]
    public struct Curve3
    {
        public AnimationCurve x, y, z;
    }

    [System.Serializable]
    public struct Curve4
    {
        public AnimationCurve x, y, z, c;
    }

    [System.Serializable]
    public struct Range3
    {
        public Vector2 x, y, z;
    }

    [System.Serializable]
    public struct Range4
    {
        public Vector2 x, y, z, c;
    }

    #endregion Structs

    /// <summary>
    /// The float Random.Range includes both bounds; each axis draws independently.
    /// </summary>
    public static Vector3 RandomVector3InBounds(Vector3 lowerBounds, Vector3 upperBounds)
    {
        Vector3 outputVector = new Vector3(Random.Range(lowerBounds.x, upperBounds.x), Random.Range(lowerBounds.y, upperBounds.y), Random.Range(lowerBounds.z, upperBounds.z));
        return outputVector;
    }

    /// <summary>
    /// Each axis uses its own curve and random draw; the clamped curve output keeps results within
    /// the bounds.
    /// </summary>
    public static Vector3 RandomVector3InBounds(Vector3 lowerBounds, Vector3 upperBounds, Curve3 curves)
    {
        Vector3 outputVector = new Vector3(Mathf.Lerp(lowerBounds.x, upperBounds.x, Mathf.Clamp01(curves.x.Evaluate(Random.value))),
                                            Mathf.Lerp(lowerBounds.y, upperBounds.y, Mathf.Clamp01(curves.y.Evaluate(Random.value))),
                                              Mathf.Lerp(lowerBounds.z, upperBounds.z, Mathf.Clamp01(curves.z.Evaluate(Random.value))));
        return outputVector;
    }

    /// <summary>
    /// Integer Random.Range excludes 360, so angles are whole degrees from 0 to 359.
    /// </summary>
    public static Quaternion RandomRotation()
    {
        Vector3 eulerAngles = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
        return Quaternion.Euler(eulerAngles);
    }

    public static Quaternion RandomRotation(Bool3 axes)
    {
        // Disabled axes stay at 0 degrees.
        float x = (axes.x == true) ? Random.Range(0, 360) : 0;
        float y = (axes.y == true) ? Random.Range(0, 360) : 0;
        float z = (axes.z == true) ? Random.Range(0, 360) : 0;

        return Quaternion.Euler(x, y, z);
    }

    /// <summary>
    /// Unity returns hue, saturation and value each in 0 to 1.
    /// </summary>
    public static ColorHSV ColorToColorHSV(Color col)
    {
        float h, s, v;
        Color.RGBToHSV(col, out h, out s, out v);
        return (new ColorHSV(h, s, v));
    }

    /// <summary>
    /// Returns random value between set values of given vector.
    /// </summary>
    /// <param name="range">Vector2 containing min and max value of the generation.</param>
    public static float RandomFloatFromRange(Vector2 range)
    {
        // range.x is the minimum and range.y the maximum.
        return Random.Range(range.x, range.y);
    }

    /// <summary>
    /// Gets a random value between the range of one Vector2, given a probability curve.
    /// </summary>
    /// <param name="range"> The range the value will be generated in.</param>
    /// <param name="probabilityCurve"> The probability curve. Leftmost value corresponds to rnd =0, rightmost to rnd =1.</param>
    public static float RandomFloatFromRange(Vector2 range, AnimationCurve probabilityCurve)
    {
        // Mathf.Lerp clamps its factor, so curve values outside 0 to 1 still give a result within
        // the range.
        float rnd = probabilityCurve.Evaluate(Random.value);
        return Mathf.Lerp(range.x, range.y, rnd);
    }


    /// <summary>
    /// Gets the value between one and zero corresponding to the set currentValue, given minimum and maximum value. !!!(=InverseLerp)!!!
    /// </summary>
    /// <param name="minValue"> The Lower Bound.</param>
    /// <param name="maxValue"> The Upper Bound.</param>
    /// <param name="currentValue"> Value to be calculated.</param>
    public static float inverseLerpValueBetweenZeroAndOne(float minValue, float maxValue, float currentValue)
    {
        float outputValue = 0;
        // Equal bounds give 0 instead of dividing by zero. With bounds 10 and 20, current 15 gives
        // 0.5; current 25 gives 1.5, clamped to 1.
        if (maxValue - minValue != 0)
        {
            outputValue = (currentValue - minValue) / (maxValue - minValue);
        }
        else
        {
            outputValue = 0f;
        }

        return Mathf.Clamp01(outputValue);
    }

    /// <summary>
    /// Gets the value between one and zero corresponding to the set currentValue, given minimum and maximum value.
    /// Input value can be altered by animation curve before calculation. !!!(=InverseLerp)!!!
    /// </summary>
    /// <param name="minValue"> The Lower Bound.</param>
    /// <param name="maxValue"> The Upper Bound.</param>
    /// <param name="currentValue"> Value to be calculated.</param>
    public static float inverseLerpValueBetweenZeroAndOne(float minValue, float maxValue, float currentValue, AnimationCurve referenceToAnimationCurve)
    {
        float outputValue = 0;
        if (maxValue - minValue != 0)
        {
            // This overload does not clamp before Evaluate and returns the curve output as is;
            // bounds 10 and 20 with current 25 evaluate the curve at 1.5.
            outputValue = (currentValue - minValue) / (maxValue - minValue);
        }
        else
        {
            outputValue = 0f;
        }

        return referenceToAnimationCurve.Evaluate(outputValue);
    }



    /// <summary>
    /// Returns a value between the range of max- and minValue, adjusted by the input animation curve reference.
    /// </summary>
    /// <param name="valueBetweenZeroAndOne"> The input value. Gets altered by animation curve.</param>
    public static float lerpValueWithAnimationCurve(float valueBetweenZeroAndOne, AnimationCurve animationCurveReference, float valueMin, float valueMax)
    {
        // Mathf.Lerp clamps the curve output, so the result stays between valueMin and valueMax.
        float outputValue = animationCurveReference.Evaluate(valueBetweenZeroAndOne);

        return Mathf.Lerp(valueMin, valueMax, outputValue);
    }


    /// <summary>
    /// Sets custom fog, given a material and the fog attributes.
    /// </summary>
    /// <param name="mat"> Input material.</param>
    /// <param name="fogSettings"> Fogsettings struct, which contains the settings.</param>
    public static void SetCustomFog(Material mat, ColorGenerator.FogSettings fogSettings)
    {
        // These names must match the fog shader's property names.
        mat.SetColor("_FogColor", fogSettings.fogColor);
        mat.SetFloat("_FogDistance", fogSettings.fogDistance);
        mat.SetFloat("_FogIntensity", fogSettings.fogIntensity);
        mat.SetFloat("_FogOpacity", fogSettings.fogOpacity);
    }

    ///<summary>
    /// Sets the colors for Triplanar Level Shader, gets the color from WorldManager.cs and its ColorScheme.
    ///</summary>
    public static void SetTriplanarColors(Material mat)
    {

        // The scheme needs at least four colours; the second one also becomes _TopColor.
        mat.SetColor("_Color", WorldManager.currentWorld.ColorScheme[0]);
        mat.SetColor("_KeyColor02", WorldManager.currentWorld.ColorScheme[1]);
        mat.SetColor("_KeyColor03", WorldManager.currentWorld.ColorScheme[2]);
        mat.SetColor("_KeyColor04", WorldManager.currentWorld.ColorScheme[3]);
        mat.SetColor("_TopColor", WorldManager.currentWorld.ColorScheme[1]);
    }

    ///<summary>
    /// Sets the colors for Triplanar Level Shader, gets the color from a List of Colors [color1, color2, color3, color4].
    ///</summary>
    public static void SetTriplanarColors(Material mat, List<Color> colorScheme)
    {

        // colorScheme needs at least four entries; index 1 is reused for _TopColor.
        mat.SetColor("_Color", colorScheme[0]);
        mat.SetColor("_KeyColor02", colorScheme[1]);
        mat.SetColor("_KeyColor03", colorScheme[2]);
        mat.SetColor("_KeyColor04", colorScheme[3]);
        mat.SetColor("_TopColor", colorScheme[1]);
    }

    ///<summary>
    /// Sets the colors for Triplanar Level Shader, gets the color from the 4 input colors.
    ///</summary>
    public static void SetTriplanarColors(Material mat, Color color1, Color color2, Color color3, Color color4, Color topColor)
    {

        // Unlike the other overloads, this one sets the top colour independently.
        mat.SetColor("_Color", color1);
        mat.SetColor("_KeyColor02", color2);
        mat.SetColor("_KeyColor03", color3);
        mat.SetColor("_KeyColor04", color4);
        mat.SetColor("_TopColor", topColor);
    }
}
