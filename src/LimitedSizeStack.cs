using System.Collections.Generic
;
/// <summary>
/// The front of the list is the top; Push drops the oldest entry once Count exceeds MaxSize.
/// </summary>
public class LimitedSizeStack<Vector3> : LinkedList<Vector3>
{
    private readonly int MaxSize;

    public LimitedSizeStack(int maxSize)
    {
        MaxSize = maxSize;
    }

    public new void Push(Vector3 newPosition)
    {
        AddFirst(newPosition);
        if (Count > MaxSize)
        {
            RemoveLast();
        }
    }

    /// <summary>
    /// Pop and Peek need a non-empty list: on an empty one, First is null.
    /// </summary>
    public Vector3 Pop()
    {
        Vector3 veryFirst = First.Value;
        RemoveFirst();
        return veryFirst;
    }

    public Vector3 Peek()
    {
        Vector3 veryFirst = First.Value;
        return veryFirst;
    }
}
