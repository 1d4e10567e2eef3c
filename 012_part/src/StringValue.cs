/*
 * Holds a string with TypeCode 8 that Assign fills only from another StringValue or from a
 * NullValue, copying the Tag as well.
 */
using System;

internal sealed class StringValue : ValueBase
{
    private string text;

    /// <summary>Constructor.</summary>
    public StringValue() { }

    public string Value() { return text; }
    public void Value(string val) { text = val; }

    public override object BoxedValue
    {
        get
        {
            return this.Value();
        }
        set
        {
            // The setter casts directly, so a boxed value that is not a string throws
            // InvalidCastException.
            this.Value((string)value);
        }
    }

    public override int TypeCode
    {
        get { return 8; }
    }

    public override ValueBase Assign(ValueBase other)
    {
        // The tag is copied before the TypeCode check, so it has changed even when the switch
        // throws.
        this.Tag(other.Tag());

        switch (other.TypeCode) {
            case 8:
                Value(((StringValue)other).Value());
                break;

            case 20:
                Value((string)((NullValue)other).Value());
                break;

            default:
                // Numeric TypeCodes are rejected here, unlike in ByteValue and UInt64Value.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override ValueBase Clone()
    {
        var other = new StringValue();
        other.Value(text);
        other.Tag(Tag());
        return other;
    }
}
