/*
 * Holds an sbyte as value kind 18 and narrows boxed values and other value kinds into it.
 * SetBoxedValue tests the common numeric boxes first and casts them. Assign dispatches on the
 * other value's GetKind and also copies its avs setting; Clone copies both.
 */
using System;

internal sealed class FieldValue : ValueBase
{
    private sbyte value;

    public sbyte GetValue()
    {
        return this.value;
    }

    public void SetValue(sbyte value)
    {
        this.value = value;
    }

    public override object GetBoxedValue()
    {
        return this.GetValue();
    }

    /// <summary>
    /// Casts in an unchecked context keep only the low 8 bits, so a boxed int 300 becomes 44 and
    /// 200 becomes -56; float and double drop their fraction first.
    /// </summary>
    public override void SetBoxedValue(object value)
    {
        if (value is byte)
        {
            this.SetValue((sbyte) ((byte) value));
        }
        else if (value is short)
        {
            this.SetValue((sbyte) ((short) value));
        }
        else if (value is int)
        {
            this.SetValue((sbyte) ((int) value));
        }
        else if (value is long)
        {
            this.SetValue((sbyte) ((long) value));
        }
        else if (value is ushort)
        {
            this.SetValue((sbyte) ((ushort) value));
        }
        else if (value is uint)
        {
            this.SetValue((sbyte) ((uint) value));
        }
        else if (value is ulong)
        {
            this.SetValue((sbyte) ((ulong) value));
        }
        else if (value is float)
        {
            this.SetValue((sbyte) ((float) value));
        }
        else if (value is double)
        {
            this.SetValue((sbyte) ((double) value));
        }
        else
        {
            // Other types, strings included, go through Convert.ToSByte, which throws
            // OverflowException instead of wrapping, for example for "200".
            this.SetValue(Convert.ToSByte(value));
        }
    }

    public override ValueBase Clone()
    {
        FieldValue copy = new FieldValue();
        copy.SetValue(this.value);
        copy.avs(this.avs());
        return copy;
    }

    /// <summary>
    /// Matches case 18 in EnumValue.Assign, which reads this value through GetValue.
    /// </summary>
    public override int GetKind()
    {
        return 18;
    }

    public override ValueBase Assign(ValueBase other)
    {
        // This is copied before the switch, so it has already changed when an unlisted kind
        // throws.
        this.avs(other.avs());
        switch (other.GetKind())
        {
            case 1:
                this.SetValue((sbyte) ((UInt64Value) other).Value());
                return this;

            case 2:
                // The address goes through int, so only its low 8 bits survive.
                this.SetValue((sbyte) ((int) ((IntPtr) ((PointerValue) other).GetAddress())));
                return this;

            case 3:
                this.SetValue((sbyte) ((Int64Value) other).Value());
                return this;

            case 4:
                this.SetValue((sbyte) ((ConstantValue) other).xe());
                return this;

            case 7:
                // Convert.ToSByte converts the enum's underlying number and throws on values
                // outside -128 to 127, unlike the casts around it.
                this.SetValue(Convert.ToSByte(((EnumValue) other).GetValue()));
                return this;

            case 9:
                this.SetValue((sbyte) ((Int32Value) other).azs());
                return this;

            case 11:
                this.SetValue((sbyte) ((BranchTarget) other).GetValue());
                return this;

            case 14:
                this.SetValue((sbyte) ((Int16Value) other).GetValue());
                return this;

            case 15:
                this.SetValue((sbyte) ((FloatValue) other).GetValue());
                return this;

            case 16:
                this.SetValue((sbyte) ((DoubleValue) other).wt());
                return this;

            case 18:
                this.SetValue(((FieldValue) other).GetValue());
                return this;

            case 20:
                this.SetValue(Convert.ToSByte(((NullValue) other).xh()));
                return this;

            case 0:
                this.SetValue((sbyte) ((ByteValue) other).Value());
                return this;

            case 23:
                this.SetValue(Convert.ToSByte(((BoolValue) other).azq()));
                return this;
        }
        // Kinds without a case throw; this list also accepts kinds 2, 15, 16 and 23, which
        // EnumValue.Assign does not.
        throw new ArgumentOutOfRangeException();
    }
}
