/*
 * A two-value pair that can't be changed after it is built and compares by value, so it can serve
 * as a dictionary key.
 */
using System;

[Serializable]
public class Pair<T1, T2>
{
    public T1 Left { get; private set; }
    public T2 Right { get; private set; }
    public Pair(T1 t1, T2 t2)
    {
        Left = t1;
        Right = t2;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Only an exact type match passes, so a subclass instance never equals a Pair.
        if (obj.GetType() != typeof(Pair<T1, T2>)) return false;
        return Equals((Pair<T1, T2>)obj);
    }

    public bool Equals(Pair<T1, T2> obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return Equals(obj.Left, Left) && Equals(obj.Right, Right);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than XOR, so hashes 1 and 2 give 397 ^ 2 = 399.
        return Left.GetHashCode() * 397 ^ Right.GetHashCode();
    }
}
