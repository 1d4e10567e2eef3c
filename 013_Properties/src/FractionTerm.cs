/*
 * Represents a point with two Polynomial coordinates and implements chord-and-tangent arithmetic
 * on a short Weierstrass curve over the field in definition. Divide adds two points, Simplify
 * doubles this point, Conjugate negates the second coordinate, and an empty term acts as the
 * identity.
 */
using System;

internal sealed class FractionTerm : TermBase
{
    public FractionTerm(Field field, Polynomial x, Polynomial y)
        : this(field, x, y, false)
    {
    }

    public FractionTerm(Field field, Polynomial x, Polynomial y, bool reference)
        : base(field, x, y, reference)
    {
        // The coordinates must be both null or both set; a single null throws.
        if ((x != null && y == null) || (x == null && y != null))
        {
            throw new ArgumentException(StringResolver.Lookup(1471070657));
        }
    }

    protected internal override bool IsUnitTerm()
    {
        // True when the second coordinate, read as an integer, is odd.
        return GetSecond().ToBigInteger().TestBit(0);
    }

    public override BoundKey Divide(BoundKey other)
    {
        if (IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            return this;
        }
        // Equal first coordinates mean either the same point, which is handled by doubling, or a
        // point and its negation, whose sum is the point at infinity.
        if (first.Equals(other.first))
        {
            if (second.Equals(other.second))
            {
                return Simplify();
            }
            return definition.GetInfinity();
        }
        Polynomial slope = other.second.Subtract(second).Divide(other.first.Subtract(first));
        Polynomial x = slope.Square().Subtract(first).Subtract(other.first);
        return new FractionTerm(definition, x, slope.Multiply(first.Subtract(x)).Subtract(second));
    }

    public override BoundKey Conjugate()
    {
        return new FractionTerm(definition, first, second.Negate(), isReference);
    }

    public override BoundKey Simplify()
    {
        if (IsEmpty())
        {
            return this;
        }
        // A zero second coordinate gives a vertical tangent, so doubling yields infinity.
        if (second.ToBigInteger().SignValue() == 0)
        {
            return definition.GetInfinity();
        }
        Polynomial two = definition.FromSymbol(SymbolKind.Two);
        Polynomial three = definition.FromSymbol(SymbolKind.Three);
        // Tangent slope (3x² + a) / 2y, with a taken from the curve definition.
        Polynomial slope = first.Square().Multiply(three).Add(definition.CoefficientA).Divide(second.Multiply(two));
        Polynomial x = slope.Square().Subtract(first.Multiply(two));
        return new FractionTerm(definition, x, slope.Multiply(first.Subtract(x)).Subtract(second), isReference);
    }
}
