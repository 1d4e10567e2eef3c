/*
 * A CopyableValue that holds a short and can convert into it from boxed numbers and from other
 * value kinds. The BoxedValue setter casts known numeric types directly, while other types go
 * through Convert.ToInt16. ConvertFrom copies the source's Tag, switches on its Kind, casts the
 * source to the matching class and reads its value. Kinds not listed throw
 * ArgumentOutOfRangeException.
 */
using System;

internal sealed class ShortValue : CopyableValue
{
    private short number;

    public short Value
    {
        get { return number; }
        set { number = value; }
    }

    public override object BoxedValue
    {
        get { return Value; }
        set
        {
            if (value is int)
            {
                // Direct casts wrap integers that are out of range rather than throwing when
                // unchecked. For example, the int 70000 becomes 4464.
                Value = (short)(int)value;
            }
            else if (value is long)
            {
                Value = (short)(long)value;
            }
            else if (value is ushort)
            {
                Value = (short)(ushort)value;
            }
            else if (value is uint)
            {
                Value = (short)(uint)value;
            }
            else if (value is ulong)
            {
                Value = (short)(ulong)value;
            }
            else if (value is float)
            {
                // Casts from float or double drop the fraction, so 3.9 becomes 3.
                Value = (short)(float)value;
            }
            else if (value is double)
            {
                Value = (short)(double)value;
            }
            else
            {
                // Every other type goes through Convert.ToInt16. It turns null into 0 and throws
                // when a value is out of range or a string does not parse.
                Value = Convert.ToInt16(value);
            }
        }
    }

    public override CopyableValue Clone()
    {
        ShortValue copy = new ShortValue();
        copy.Value = number;
        // The copy gets both the number and the Tag.
        copy.Tag = Tag;
        return copy;
    }

    public override ValueKind Kind
    {
        get { return ValueKind.Short; }
    }

    public override CopyableValue ConvertFrom(CopyableValue source)
    {
        // The Tag is copied before the switch, so it is already replaced even when the kind then
        // throws.
        Tag = source.Tag;
        switch (source.Kind)
        {
            case ValueKind.Byte:
                Value = (short)Convert.ToByte(((LicenseBase)source).Value);
                break;
            case ValueKind.Int64:
                Value = (short)((Int64Value)source).Value;
                break;
            case ValueKind.SByte:
                Value = (short)((VariantSByte)source).GetValue();
                break;
            case ValueKind.Short:
                Value = ((ShortValue)source).Value;
                break;
            case ValueKind.Double:
                Value = (short)((DoubleValue)source).Value;
                break;
            case ValueKind.Long:
                Value = (short)((LongTag)source).GetValue();
                break;
            case ValueKind.Enum:
                Value = Convert.ToInt16(((EnumValueHolder)source).Value);
                break;
            case ValueKind.Single:
                Value = (short)((DoubleValue2)source).Value;
                break;
            case ValueKind.Int16:
                Value = (short)((Int16Value)source).Value;
                break;
            case ValueKind.UInt64:
                Value = (short)((ULongValue)source).UnsignedValue;
                break;
            case ValueKind.Empty:
                Value = (short)((EmptyValue)source).Value;
                break;
            case ValueKind.Boolean:
                Value = (short)((BooleanValue)source).Value;
                break;
            case ValueKind.Pointer:
                Value = (short)(int)((PointerValue)source).Value;
                break;
            case ValueKind.DateTime:
                Value = Convert.ToInt16(((DateTimeValue)source).Value);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Returns this instance, now holding the converted value.
        return this;
    }
}
