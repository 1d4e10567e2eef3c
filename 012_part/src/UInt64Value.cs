/*
 * Holds a ulong that can be filled from boxed numbers or from other ValueBase kinds, with TypeCode
 * 1 marking itself. The BoxedValue setter casts the listed signed and floating-point types
 * directly and uses Convert.ToUInt64 for everything else. Assign casts the source to the class
 * that its TypeCode names and widens or reinterprets its value. Clone and Assign copy the Tag too.
 */
using System;

internal sealed class UInt64Value : ValueBase
{
    private ulong number;

    /// <summary>Constructor.</summary>
    public UInt64Value() { }

    public ulong Value() { return number; }
    public void Value(ulong val) { number = val; }

    public override object BoxedValue
    {
        get
        {
            return (object)this.Value();
        }
        set
        {
            // Negative signed values wrap in the default unchecked context, so an int -1 becomes
            // 18446744073709551615; types not listed, such as byte or uint, go through
            // Convert.ToUInt64, which throws OverflowException for negatives.
            if (value is short)
                this.Value((ulong)((short)value));
            else if (value is int)
                this.Value((ulong)((int)value));
            else if (value is long)
                this.Value((ulong)((long)value));
            else if (value is float)
                this.Value((ulong)((float)value));
            else if (value is double)
                this.Value((ulong)((double)value));
            else
                this.Value(Convert.ToUInt64(value));
        }
    }

    public override ValueBase Clone()
    {
        var other = new UInt64Value();
        other.Value(this.number);
        other.Tag(Tag());
        return other;
    }

    public override int TypeCode
    {
        get { return 1; }
    }

    public override ValueBase Assign(ValueBase other)
    {
        this.Tag(other.Tag());

        switch (other.TypeCode) {
            case 23:
                Value((ulong)Convert.ToByte(((BoolValue)other).Value()));
                break;

            case 0:
                Value((ulong)((ByteValue)other).Value());
                break;

            case 14:
                Value((ulong)((Int16Value)other).Value());
                break;

            case 9:
                Value((ulong)((Int32Value)other).Value());
                break;

            case 18:
                Value((ulong)((FieldValue)other).Value());
                break;

            case 4:
                Value((ulong)((ConstantValue)other).Value());
                break;

            case 11:
                Value((ulong)((BranchTarget)other).Value());
                break;

            case 3:
                Value((ulong)((Int64Value)other).Value());
                break;

            case 1:
                Value(((UInt64Value)other).Value());
                break;

            case 7:
                Value(Convert.ToUInt64((object)((EnumValue)other).Value()));
                break;

            case 20:
                Value(Convert.ToUInt64(((NullValue)other).Value()));
                break;

            case 2:
                // The address is cast to long before the unsigned cast, in the same way that
                // ByteValue routes it through int.
                Value((ulong)(long)((PointerValue)other).GetAddress());
                break;

            case 5:
                Value((ulong)((UInt64PointerValue)other).Value());
                break;

            case 15:
                Value((ulong)((FloatValue)other).Value());
                break;

            case 16:
                Value((ulong)((DoubleValue)other).Value());
                break;

            default:
                // TypeCodes outside this list, such as 8 from StringValue, throw
                // ArgumentOutOfRangeException after the tag has already been copied.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

}
