/*
 * A Term over two NumericValue operands that must both be present or both absent. It combines,
 * inverts and normalizes terms, returning new GroupedTerm instances or values taken from scope.
 */
using System;

internal sealed class GroupedTerm : Term
{
    public GroupedTerm(Owner owner, NumericValue left, NumericValue right)
        : this(owner, left, right, false)
    {
    }

    public GroupedTerm(Owner owner, NumericValue left, NumericValue right, bool readOnly)
        : base(owner, left, right, readOnly)
    {
        // Rejects exactly one null operand with ArgumentException; both null is allowed.
        if ((left == null) != (right == null))
        {
            throw new ArgumentException(ResourceStrings.GetString(-903198909));
        }
    }

    protected internal override bool IsZero()
    {
        return GetRight().GetValueKey().brr(0);
    }

    /// <summary>
    /// An empty operand yields the other one unchanged. When the left operands match, the result is
    /// Normalize() if right also matches, otherwise a value from scope. Terms built here use the
    /// three-argument constructor, so they are never read-only.
    /// </summary>
    public override KeyedDescriptor CombineWith(KeyedDescriptor other)
    {
        if (IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            return this;
        }
        if (left.Equals(other.left))
        {
            if (right.Equals(other.right))
            {
                return Normalize();
            }
            return scope.__n15569e8bddc4fe95823cde5b();
        }
        NumericValue slope = other.right.Assign(right).Subtract(other.left.Assign(left));
        NumericValue newLeft = slope.Clone().Assign(left).Assign(other.left);
        return new GroupedTerm(scope, newLeft, slope.Multiply(left.Assign(newLeft)).Assign(right));
    }

    public override KeyedDescriptor Simplify()
    {
        // Keeps left and the read-only flag and replaces right with its inverse.
        return new GroupedTerm(scope, left, right.Invert(), isReadOnly);
    }

    public override KeyedDescriptor Normalize()
    {
        if (IsEmpty())
        {
            return this;
        }
        // A right operand whose key reports zero yields a value from scope instead of a new term.
        if (right.GetValueKey().brw() == 0)
        {
            return scope.__n15569e8bddc4fe95823cde5b();
        }
        NumericValue factorA = scope.__n15569e8bddc4fe95823cde5b(BigNumber.aml);
        NumericValue factorB = scope.__n15569e8bddc4fe95823cde5b(BigNumber.amm);
        NumericValue slope = left.Clone().Multiply(factorB).__n74da0aa78577af4c91212dec(scope.bmv).Subtract(right.Multiply(factorA));
        NumericValue newLeft = slope.Clone().Assign(left.Multiply(factorA));
        return new GroupedTerm(scope, newLeft, slope.Multiply(left.Assign(newLeft)).Assign(right), isReadOnly);
    }
}
