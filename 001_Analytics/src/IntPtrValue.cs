/*
 * Stack slot that holds a native-size integer. Clone copies the value and tag together. AssignFrom
 * takes the tag from the other slot, then converts that slot's payload according to its ValueKind.
 */
using System;

internal sealed class IntPtrValue : StackValue
{
	private nint value;

	public IntPtrValue()
		: base()
	{
	}

	public nint Value()
	{
		return value;
	}

	public void Value(nint newValue)
	{
		value = newValue;
	}

	public override StackValue Clone()
	{
		IntPtrValue copy = new IntPtrValue();
		copy.Value(value);
		copy.Tag(Tag());
		return copy;
	}

	public override object GetBoxedValue()
	{
		return Value();
	}

	public override void SetBoxedValue(object boxed)
	{
		Value((nint)boxed);
	}

	public override ValueKind GetKind()
	{
		return ValueKind.IntPtr;
	}

	public override StackValue AssignFrom(StackValue other)
	{
		Tag(other.Tag());
		ValueKind kind = other.GetKind();
		switch (kind)
		{
		case ValueKind.IntPtr:
			Value(((IntPtrValue)other).Value());
			break;
		case ValueKind.Byte:
			Value((IntPtr)(int)((OperandIndex)other).Value());
			break;
		case ValueKind.SByte:
			Value((IntPtr)(int)((SByteValue)other).Value());
			break;
		case ValueKind.Int32:
			Value((IntPtr)((IntValue)other).Value());
			break;
		case ValueKind.Int16:
			Value((IntPtr)(int)((Int16Value)other).Value());
			break;
		case ValueKind.UInt16:
			Value((IntPtr)(int)((UInt16Value)other).Value());
			break;
		case ValueKind.UInt64:
			// The unsigned 64-bit, unsigned 32-bit, Single and Double kinds pass through long
			// first. Floating values therefore truncate toward zero, so 3.9 becomes 3.
			Value((IntPtr)(long)((UnsignedValue)other).Value());
			break;
		case ValueKind.Int64:
			Value((IntPtr)((Int64Value)other).Value());
			break;
		case ValueKind.UInt32:
			Value((IntPtr)(long)((UInt32Value)other).Value());
			break;
		case ValueKind.Empty:
			Value((nint)((EmptyValue)other).Value());
			break;
		case ValueKind.Single:
			Value((IntPtr)(long)((SingleValue)other).Value());
			break;
		case ValueKind.Boxed:
			// Boxed payloads go through Convert.ToInt64, which rounds floating values and throws
			// on values it cannot convert.
			Value(new IntPtr(Convert.ToInt64((object)((BoxedValue)other).Value())));
			break;
		case ValueKind.Double:
			Value((IntPtr)(long)((DoubleValue)other).Value());
			break;
		case ValueKind.Pointer:
			PointerValue pointer = (PointerValue)other;
			Value(pointer.Value());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
