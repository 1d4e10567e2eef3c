/*
 * Public key holding a curve point of type Interval alongside the identity kept by ProviderKey.
 * Every constructor requires a point, and equality and hashing combine the point with the base
 * identity.
 */
using System;

internal sealed class CurvePublicKey: ProviderKey
{
    private readonly Interval point;

    public CurvePublicKey(Interval a, ProductId b): base(StringTable.yv(2140621635), false, b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.yv(2140621348));
        }
        this.point = a;
    }

    /// <summary>
    /// Uses the same StringTable entry that EcKeyPairGenerator's default constructor uses as its
    /// algorithm.
    /// </summary>
    public CurvePublicKey(Interval a, Validator b): this(StringTable.yv(2140620939), a, b)
	{
    }

    public CurvePublicKey(string a, Interval b, Validator c): base(a, false, c)
    {
        if (b == null)
        {
            throw new ArgumentNullException(StringTable.yv(2140621353));
        }
        this.point = b;
    }

    public Interval GetPoint()
    {
        return this.point;
    }

    protected bool PointEquals(CurvePublicKey a)
    {
        return this.point.Equals(a.point) && base.IsSameIdentity(a);
    }

    public override bool Equals(object a)
    {
        if (a == this)
        {
            return true;
        }
        CurvePublicKey other = a as CurvePublicKey;
        return !(other == null) && this.PointEquals(other);
    }

    public override int GetHashCode()
    {
        // XORs the point's hash with the base hash, matching Equals, which needs both parts to
        // agree.
        return this.point.GetHashCode() ^ base.GetHashCode();
    }
}
