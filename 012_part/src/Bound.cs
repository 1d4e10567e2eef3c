/*
 * Abstract arithmetic element. Subclasses supply the operations and ToBigNumber. Equality, hashing
 * and ToString are all derived from that number, so through Bound.Equals two elements compare
 * equal when their numbers match.
 */
using System;

internal abstract class Bound 
{
	public abstract int Order();

	public abstract Bound Multiply(Bound p0);

	public abstract Bound Divide(Bound p0);

	public abstract Bound Negate();

	public abstract Bound Add(Bound p0);

	public abstract Bound Inverse();

	public abstract Bound SquareRoot();

	public abstract Bound Square();

	public abstract Bound Subtract(Bound p0);

	public abstract BigNumber ToBigNumber();

    protected Bound()
    {
    }

    protected bool IsSameValue(Bound a)
    {
        return ToBigNumber().Equals(a.ToBigNumber());
    }

    public override bool Equals(object a)
    {
        if (a == this)
        {
            return true;
        }
        Bound other = a as Bound;
        return !(other == null) && this.IsSameValue(other);
    }

    /// <summary>
    /// Hashes the same number Equals compares, so elements that Equals treats as equal also hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
        return ToBigNumber().GetHashCode();
    }

    public override string ToString()
    {
        return ToBigNumber().brz(2);
    }
}
