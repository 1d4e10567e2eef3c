/*
 * Holds a single byte that can be set from boxed numbers or copied from other ValueBase kinds. The
 * BoxedValue setter casts the listed numeric types to byte and falls back to Convert.ToByte for
 * the rest. Assign switches on the source's TypeCode, casts the source to the matching class and
 * narrows its value to a byte. Clone and Assign both carry the Tag along with the value.
 */
using System;

internal sealed class ByteValue : ValueBase
{
    private byte byteValue;

    /// <summary>Constructor.</summary>
    public ByteValue() { }

    public byte Value() { return byteValue; }
    public void Value(byte val) { byteValue = val; }

    public override ValueBase Clone()
    {
        var other = new ByteValue();
        other.Value(byteValue);
        other.Tag(Tag());
        return other;
    }

    public override object BoxedValue
    {
        get
        {
            return (object)this.Value();
        }
        set
        {
            // The explicit integer casts truncate in the default unchecked context, so an int 300
            // becomes 44 (300 - 256), and float or double values lose their fraction first; any
            // other type goes through Convert.ToByte, which throws OverflowException when the
            // value is out of range.
            if (value is short)
                this.Value((byte)((short)value));
            else if (value is int)
                this.Value((byte)((int)value));
            else if (value is long)
                this.Value((byte)((long)value));
            else if (value is ushort)
                this.Value((byte)((ushort)value));
            else if (value is uint)
                this.Value((byte)((uint)value));
            else if (value is ulong)
                this.Value((byte)((ulong)value));
            else if (value is float)
                this.Value((byte)((float)value));
            else if (value is double)
                this.Value((byte)((double)value));
            else
                this.Value(Convert.ToByte(value));
        }
    }

    public override int TypeCode
    {
        // Other Assign switches test for 0 and then cast the source to ByteValue, so this code is
        // what routes a byte into them.
        get { return 0; }
    }

    public override ValueBase Assign(ValueBase other)
    {
        // The tag is copied before the switch, so it is already changed when an unlisted TypeCode
        // then throws.
        this.Tag(other.Tag());

        switch (other.TypeCode) {
            case 23:
                Value(Convert.ToByte(((BoolValue)other).Value()));
                break;

            case 0:
                Value(((ByteValue)other).Value());
                break;

            case 14:
                Value((byte)((Int16Value)other).Value());
                break;

            case 9:
                Value((byte)((Int32Value)other).Value());
                break;

            case 3:
                Value((byte)((Int64Value)other).Value());
                break;

            case 18:
                Value((byte)((FieldValue)other).Value());
                break;

            case 7:
                Value(Convert.ToByte((object)((EnumValue)other).Value()));
                break;

            case 16:
                Value((byte)((DoubleValue)other).Value());
                break;

            case 15:
                Value((byte)((FloatValue)other).Value());
                break;

            case 2:
                // The address is cast to int first and then to byte, so only the low part of that
                // int is kept.
                Value((byte)(int)((PointerValue)other).GetAddress());
                break;

            case 5:
                Value((byte)(uint)((UInt64PointerValue)other).Value());
                break;

            case 4:
                Value((byte)((ConstantValue)other).Value());
                break;

            case 11:
                Value((byte)((BranchTarget)other).Value());
                break;

            case 1:
                Value((byte)((UInt64Value)other).Value());
                break;

            case 20:
                Value(Convert.ToByte(((NullValue)other).Value()));
                break;

            default:
                // Any TypeCode not listed here, such as 8 from StringValue, throws
                // ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
        }

        // Returning this lets a caller assign and use the value in one expression.
        return this;
    }
}
