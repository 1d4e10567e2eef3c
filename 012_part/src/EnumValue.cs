/*
 * Wraps a System.Enum as value kind 7 and converts other value kinds into the current enum type.
 * The stored value's runtime type is the target of every later conversion, so it is fixed at
 * construction and changes only through SetValue. Assign and Clone carry over the avs setting
 * along with the value.
 */
using System;

internal sealed class EnumValue : ValueBase
{
    private Enum enumValue;
    public EnumValue(Enum value)
    {
        // Null falls back to the single member of the nested EnumDefault, so enumValue is never
        // null afterwards.
        this.enumValue = value ?? ((Enum) EnumDefault.Value);
    }

    public Enum GetValue()
    {
        return this.enumValue;
    }

    public void SetValue(Enum value)
    {
        if (value == null)
        {
            throw new ArgumentException();
        }
        this.enumValue = value;
    }

    public override object GetBoxedValue()
    {
        return this.GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        // Parses the value's text into the current enum type, so both member names and numeric
        // strings such as "2" are accepted; unknown names throw.
        this.SetValue((Enum) Enum.Parse(this.GetValue().GetType(), value.ToString()));
    }

    public override int GetKind()
    {
        return 7;
    }

    public override ValueBase Assign(ValueBase other)
    {
        // This is copied before the switch, so it has already changed when an unsupported kind
        // throws.
        this.avs(other.avs());
        switch (other.GetKind())
        {
            case 7:
                // An enum of a different type is converted through its underlying number, not
                // through its member name.
                if (((EnumValue) other).GetValue().GetType() == this.enumValue.GetType())
                {
                    this.SetValue(((EnumValue) other).GetValue());
                }
                else
                {
                    this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((EnumValue) other).GetValue()));
                }
                return this;

            case 14:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), (int) ((Int16Value) other).GetValue()));
                return this;

            case 9:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((Int32Value) other).azs()));
                return this;

            case 3:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((Int64Value) other).Value()));
                return this;

            case 4:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), (int) ((ConstantValue) other).xe()));
                return this;

            case 11:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), (long) ((BranchTarget) other).GetValue()));
                return this;

            case 1:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((UInt64Value) other).Value()));
                return this;

            case 18:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((FieldValue) other).GetValue()));
                return this;

            case 0:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), (int) ((ByteValue) other).Value()));
                return this;

            case 20:
                this.SetValue((Enum) Enum.ToObject(this.enumValue.GetType(), ((NullValue) other).xh()));
                return this;
        }
        // Kinds without a case here throw, including 15 and 16, which FieldValue.Assign accepts.
        throw new ArgumentOutOfRangeException();
    }

    public override ValueBase Clone()
    {
        EnumValue copy = new EnumValue(this.enumValue);
        copy.avs(this.avs());
        return copy;
    }

    private enum EnumDefault
    {
        Value
    }
}
