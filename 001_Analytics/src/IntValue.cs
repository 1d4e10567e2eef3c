using System;

/// <summary>
/// Stack slot that holds a 32-bit integer. It accepts boxed values and every other numeric slot
/// kind through explicit conversions, and it copies the source slot's tag.
/// </summary>
internal sealed class IntValue : StackValue
{
	private int value;

	public IntValue()
		: base()
	{
	}

	public int Value()
	{
		return value;
	}

	public void Value(int newValue)
	{
		value = newValue;
	}

	public override object GetBoxedValue()
	{
		return Value();
	}

	/// <summary>
	/// The explicit casts below truncate. In an unchecked context uint 4294967295 becomes -1 and
	/// double 2.7 becomes 2. Any other type falls through to Convert.ToInt32, which throws on
	/// overflow.
	/// </summary>
	public override void SetBoxedValue(object boxed)
	{
		if (boxed is long)
		{
			Value((int)(long)boxed);
			return;
		}
		if (boxed is ushort)
		{
			Value((int)(ushort)boxed);
			return;
		}
		if (boxed is uint)
		{
			Value((int)(uint)boxed);
			return;
		}
		if (boxed is ulong)
		{
			Value((int)(ulong)boxed);
			return;
		}
		if (boxed is float)
		{
			Value((int)(float)boxed);
			return;
		}
		if (boxed is double)
		{
			Value((int)(double)boxed);
			return;
		}
		Value(Convert.ToInt32(boxed));
	}

	public override StackValue Clone()
	{
		IntValue copy = new IntValue();
		copy.Value(value);
		copy.Tag(Tag());
		return copy;
	}

	public override ValueKind GetKind()
	{
		return ValueKind.Int32;
	}

	public override StackValue AssignFrom(StackValue other)
	{
		Tag(other.Tag());
		switch (other.GetKind())
		{
		case ValueKind.Boolean:
			// Convert.ToByte maps false to 0 and true to 1.
			Value((int)Convert.ToByte(((BooleanValue)other).Value()));
			break;
		case ValueKind.Byte:
			Value((int)((OperandIndex)other).Value());
			break;
		case ValueKind.SByte:
			Value((int)((SByteValue)other).Value());
			break;
		case ValueKind.Int32:
			Value(((IntValue)other).Value());
			break;
		case ValueKind.Int16:
			Value((int)((Int16Value)other).Value());
			break;
		case ValueKind.UInt16:
			Value((int)((UInt16Value)other).Value());
			break;
		case ValueKind.Int64:
			// Int64 goes through Convert.ToInt32, so an out-of-range value throws
			// OverflowException. The UInt32, UInt64 and Double cases below use plain casts
			// instead.
			Value(Convert.ToInt32(((Int64Value)other).Value()));
			break;
		case ValueKind.Boxed:
			Value(Convert.ToInt32((object)((BoxedValue)other).Value()));
			break;
		case ValueKind.Empty:
			Value(Convert.ToInt32(((EmptyValue)other).Value()));
			break;
		case ValueKind.IntPtr:
			Value((int)(IntPtr)((IntPtrValue)other).Value());
			break;
		case ValueKind.UIntPtr:
			Value((int)(uint)(UIntPtr)((UIntPtrValue)other).Value());
			break;
		case ValueKind.Single:
			Value((int)((SingleValue)other).Value());
			break;
		case ValueKind.Double:
			Value((int)((DoubleValue)other).Value());
			break;
		case ValueKind.UInt32:
			Value((int)((UInt32Value)other).Value());
			break;
		case ValueKind.UInt64:
			Value((int)((UnsignedValue)other).Value());
			break;
		// Kinds not listed throw after the tag has already been copied.
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
