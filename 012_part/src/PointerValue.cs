/*
 * Stores an IntPtr as a ValueBase of kind 2. Clone and Assign both hand the source's avs() result
 * to avs. Assign then turns the source's payload into an address according to its Kind.
 */
using System;

internal sealed class PointerValue : ValueBase
{
    IntPtr address;

    public PointerValue()
    {
    }

    public IntPtr GetAddress()
    {
        return address;
    }

    public void SetAddress(IntPtr value)
    {
        address = value;
    }

    public override ValueBase Clone()
    {
        PointerValue clone = new PointerValue();
        clone.SetAddress(address);
        clone.avs(avs());
        return clone;
    }

    public override object BoxedValue
    {
        get { return GetAddress(); }
        // The setter unboxes directly, so the object must hold an IntPtr; any other boxed type
        // throws InvalidCastException.
        set { SetAddress((IntPtr)value); }
    }

    public override int Kind
    {
        get { return 2; }
    }

    public override ValueBase Assign(ValueBase other)
    {
        avs(other.avs());
        int discriminator = other.Kind;
        // Each case casts the source to the class that matches its Kind, so the Kind must agree
        // with the runtime type or an InvalidCastException follows; kinds not listed throw
        // ArgumentOutOfRangeException.
        switch (discriminator)
        {
            case 2: SetAddress(((PointerValue)other).GetAddress()); break;
            case 0: SetAddress((IntPtr)(int)((ByteValue)other).Value()); break;
            case 14: SetAddress((IntPtr)(int)((Int16Value)other).aqc()); break;
            case 9: SetAddress((IntPtr)((Int32Value)other).azs()); break;
            case 18: SetAddress((IntPtr)(int)((FieldValue)other).lr()); break;
            case 4: SetAddress((IntPtr)(int)((ConstantValue)other).xe()); break;
            // In a 32-bit process, conversions that go through long throw OverflowException when
            // the value does not fit in 32 bits.
            case 11: SetAddress((IntPtr)(long)((BranchTarget)other).abh()); break;
            case 3: SetAddress((IntPtr)((Int64Value)other).Value()); break;
            case 1: SetAddress((IntPtr)(long)((UInt64Value)other).Value()); break;
            case 20: SetAddress((IntPtr)((NullValue)other).xh()); break;
            case 15: SetAddress((IntPtr)(long)((FloatValue)other).abd()); break;
            case 7: SetAddress(new IntPtr(Convert.ToInt64((object)((EnumValue)other).ll()))); break;
            case 16: SetAddress((IntPtr)(long)((DoubleValue)other).wt()); break;
            case 22:
                MethodBaseHolder conv = (MethodBaseHolder)other;
                SetAddress(conv.GetMethodPointer());
                break;
            default: throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
