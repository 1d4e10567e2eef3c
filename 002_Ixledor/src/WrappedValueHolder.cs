/*
 * Holds another value as an inner reference and reports its kind as Wrapped, so it can take part
 * in CopyFrom and Clone like the other value types.
 */
using System;

internal sealed class WrappedValueHolder : UnsetValue
{
    private CopyableValue wrappedValue;

    public WrappedValueHolder()
    {
    }

    public CopyableValue GetWrappedValue()
    {
        return wrappedValue;
    }

    public void SetWrappedValue(CopyableValue value)
    {
        wrappedValue = value;
    }

    public override ValueKind Kind
    {
        get { return ValueKind.Wrapped; }
    }

    public override CopyableValue CopyFrom(CopyableValue source)
    {
        // The tag is overwritten before the kind check, even when the exception follows.
        SetTag(source.GetTag());
        ValueKind kind = source.Kind;
        if (kind == ValueKind.Wrapped)
        {
            SetWrappedValue(((WrappedValueHolder)source).GetWrappedValue());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override CopyableValue Clone()
    {
        WrappedValueHolder copy = new WrappedValueHolder();
        // Only the reference is passed on, so the copy and the original share one inner value, and
        // changes to it show in both.
        copy.SetWrappedValue(GetWrappedValue());
        copy.SetTag(GetTag());
        return copy;
    }
}
