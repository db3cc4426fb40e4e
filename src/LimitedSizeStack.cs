/*
 * Stack built on a linked list: the newest item sits first, and a push beyond MaxSize drops the
 * oldest item from the end.
 */
using System.Collections.Generic;
public class LimitedSizeStack<T> : LinkedList<T>
{
    private readonly int MaxSize;

    public LimitedSizeStack(int maxSize)
    {
        MaxSize = maxSize;
    }

    public void Push(T item)
    {
        AddFirst(item);
        if (Count > MaxSize)
        {
            RemoveLast();
        }
    }

    public T Pop()
    {
        T veryFirst = First.Value;
        RemoveFirst();
        return veryFirst;
    }

    public T Peek()
    {
        return First.Value;
    }
}
