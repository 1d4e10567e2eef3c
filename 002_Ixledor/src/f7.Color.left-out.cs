using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The point at infinity is the one whose X and Y are both null. Equals, GetHashCode and the
/// arithmetic all test for it first.
/// </summary>
internal abstract class CurvePoint2
{
    internal readonly DualKeyedBase Curve;
    internal readonly bool IsCompressed;
    internal readonly FieldElement X;
    internal readonly FieldElement Y;
    internal ITransform Cache;
    public abstract CurvePoint2 Add(CurvePoint2 other);
    public abstract byte[] GetEncoded();
    public abstract CurvePoint2 AddScalar(BigNumber value);
    public abstract CurvePoint2 Negate();
    public abstract CurvePoint2 Double();
    protected internal CurvePoint2(DualKeyedBase curve, FieldElement x, FieldElement y, bool compressed)
    {
        if (curve == null)
        {
            throw new ArgumentNullException(StringLookup.Get(1249673702));
        }
        this.Curve = curve;
        this.X = x;
        this.Y = y;
        this.IsCompressed = compressed;
    }
    public DualKeyedBase GetCurve()
    {
        return this.Curve;
    }
    public bool IsInfinity()
    {
        return this.X == null && this.Y == null;
    }
    public FieldElement GetX()
    {
        return this.X;
    }
    public FieldElement GetY()
    {
        return this.Y;
    }
    /// <summary>
    /// Double-checked lock on the point itself, so concurrent callers create at most one
    /// Exponentiator per point.
    /// </summary>
    internal virtual void EnsureCache()
    {
        if (this.Cache == null)
        {
            lock (this)
            {
                if (this.Cache == null)
                {
                    this.Cache = new Exponentiator();
                }
            }
        }
    }
    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        CurvePoint2 other = obj as CurvePoint2;
        if (other == null)
        {
            return false;
        }
        if (this.IsInfinity())
        {
            return other.IsInfinity();
        }
        // Only finite points reach here, and their X and Y are non-null.
        return this.X.Equals(other.X) && this.Y.Equals(other.Y);
    }
    public override int GetHashCode()
    {
        if (this.IsInfinity())
        {
            return 0;
        }
        return this.X.GetHashCode() ^ this.Y.GetHashCode();
    }
}

internal sealed class PrimeCurvePoint : EncodedPayloadBase
{
    public PrimeCurvePoint(DualKeyedBase curve, FieldElement x, FieldElement y)
        : this(curve, x, y, false)
    {
    }
    /// <summary>
    /// X and Y must be both null (infinity) or both set. A half-null point would be misread by
    /// IsInfinity.
    /// </summary>
    public PrimeCurvePoint(DualKeyedBase curve, FieldElement x, FieldElement y, bool compressed)
        : base(curve, x, y, compressed)
    {
        if (x != null && y == null || x == null && y != null)
        {
            throw new ArgumentException(StringLookup.Get(1249673260));
        }
    }
    protected internal override bool IsNonZero()
    {
        // True when the integer value of Y is odd.
        return this.GetY().ToBigNumber().TestBit(0);
    }
    public override CurvePoint2 Add(CurvePoint2 other)
    {
        if (this.IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this;
        }
        // Equal X means either the same point, which needs the tangent, or its negation, whose sum
        // is infinity.
        if (X.Equals(other.X))
        {
            if (Y.Equals(other.Y))
            {
                return this.Double();
            }
            return Curve.GetInfinity();
        }
        else
        {
            // Chord rule: slope = (y2 - y1) / (x2 - x1), x3 = slope² - x1 - x2, y3 = slope·(x1 -
            // x3) - y1.
            FieldElement slope = other.Y.Subtract(Y).Divide(other.X.Subtract(X));
            FieldElement sumX = slope.Square().Subtract(X).Subtract(other.X);
            return new PrimeCurvePoint(Curve, sumX, slope.Multiply(X.Subtract(sumX)).Subtract(Y));
        }
    }
    public override CurvePoint2 Negate()
    {
        return new PrimeCurvePoint(Curve, X, Y.Negate(), IsCompressed);
    }
    public override CurvePoint2 Double()
    {
        if (this.IsInfinity())
        {
            return this;
        }
        // Y = 0 gives a vertical tangent, and 2Y would be a zero divisor, so the double is
        // infinity.
        if (this.Y.ToBigNumber().GetSign() == 0)
        {
            return this.Curve.GetInfinity();
        }
        FieldElement two = Curve.Resolve(BigNumber.Two);
        FieldElement three = Curve.Resolve(BigNumber.Three);
        // Tangent slope = (3x² + Curve.primary) / 2y, then x3 = slope² - 2x and y3 = slope·(x -
        // x3) - y.
        FieldElement slope = X.Square().Multiply(three).Add(this.Curve.primary).Divide(Y.Multiply(two));
        FieldElement doubledX = slope.Square().Subtract(X.Multiply(two));
        return new PrimeCurvePoint(Curve, doubledX, slope.Multiply(X.Subtract(doubledX)).Subtract(Y), IsCompressed);
    }
}

internal static class TypeFlags
{
    public static TypeKind GetKind(int value)
    {
        // Shift binds tighter than &, so this keeps only the top byte of value in place.
        return (TypeKind)(value & 0xff << 24);
    }
}
