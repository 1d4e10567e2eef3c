/*
 * Stores one sbyte as a StateBase and converts other values into it. SetValueObject handles boxed
 * numeric types by explicit casts and anything else through Convert.ToSByte. CopyFrom reads the
 * source wrapper's kind, casts it to the wrapper class for that kind and narrows its value.
 * Duplicate and CopyFrom both carry the declared type along with the number.
 */
using System;

internal sealed class SByteValue : StateBase {
    private sbyte number;

    public SByteValue() { }

    public sbyte Value() {
        return number;
    }

    public void Value(sbyte value) {
        number = value;
    }

    public override object GetValueObject() {
        return Value();
    }

    /// <summary>
    /// The explicit casts narrow without range checks in the default unchecked context, keeping the
    /// low 8 bits: int 300 becomes 44 and int 200 becomes -56; Convert.ToSByte on the last line
    /// instead throws OverflowException for out-of-range input.
    /// </summary>
    public override void SetValueObject(object value) {
        if (value is byte) {
            Value((sbyte)(byte)value);
            return;
        }
        if (value is short) {
            Value((sbyte)(short)value);
            return;
        }
        if (value is int) {
            Value((sbyte)(int)value);
            return;
        }
        if (value is long) {
            Value((sbyte)(long)value);
            return;
        }
        if (value is ushort) {
            Value((sbyte)(ushort)value);
            return;
        }
        if (value is uint) {
            Value((sbyte)(uint)value);
            return;
        }
        if (value is ulong) {
            Value((sbyte)(ulong)value);
            return;
        }
        if (value is float) {
            Value((sbyte)(float)value);
            return;
        }
        if (value is double) {
            Value((sbyte)(double)value);
            return;
        }
        Value(Convert.ToSByte(value));
    }

    public override StateBase Duplicate() {
        SByteValue copy = new SByteValue();
        copy.Value(number);
        copy.DeclaredType(DeclaredType());
        return copy;
    }

    public override ValueKind GetDataType() {
        return ValueKind.SByte;
    }

    public override StateBase CopyFrom(StateBase other) {
        // Runs before the switch, so the declared type has already been copied when an unknown
        // kind throws ArgumentOutOfRangeException.
        DeclaredType(other.DeclaredType());
        switch (other.GetDataType()) {
            case ValueKind.Boolean:
                // Boolean, Enum and Object go through Convert.ToSByte, which maps true to 1 and
                // throws OverflowException outside -128..127.
                Value(Convert.ToSByte(((BooleanValue)other).Value()));
            break;
            case ValueKind.SByte:
                Value(((SByteValue)other).Value());
            break;
            case ValueKind.Enum:
                Value(Convert.ToSByte(((EnumValueWrapper)other).Value()));
            break;
            case ValueKind.Byte:
                Value((sbyte)((ByteValue)other).Value());
            break;
            case ValueKind.Int16:
                Value((sbyte)((ShortHolder)other).GetShort());
            break;
            case ValueKind.Int32:
                Value((sbyte)((Int32Value)other).Value());
            break;
            case ValueKind.UInt16:
                Value((sbyte)((FloatValue)other).Value());
            break;
            case ValueKind.UInt32:
                Value((sbyte)((UInt32Value)other).Value());
            break;
            case ValueKind.Int64:
                Value((sbyte)((Int64Value)other).Value());
            break;
            case ValueKind.UInt64:
                Value((sbyte)((ULongValue)other).Value());
            break;
            case ValueKind.Object:
                Value(Convert.ToSByte(((SourceHolder)other).Value()));
            break;
            case ValueKind.IntPtr:
                // IntPtr.ToInt32 throws OverflowException in a 64-bit process when the pointer
                // exceeds the int range; otherwise the low 8 bits are kept.
                Value((sbyte)((IntPtrValue)other).Value().ToInt32());
            break;
            case ValueKind.Single:
                Value((sbyte)((SingleValue)other).Value());
            break;
            case ValueKind.Double:
                Value((sbyte)((CharValue2)other).Value());
            break;
            default:
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
