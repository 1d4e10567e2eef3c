using System;

internal sealed class UIntValue : TypedValue
{
	private uint value;

	public uint ReadValue()
	{
		return this.value;
	}

	public void WriteValue(uint value)
	{
		this.value = value;
	}

	public override object GetBoxedValue()
	{
		return this.ReadValue();
	}

	public override void SetValue2(object value)
	{
		// Casts are unchecked unless compiled with overflow checking, so negatives wrap, e.g. -1
		// becomes 4294967295.
		if (value is short)
		{
			this.WriteValue((uint)((short)value));
			return;
		}
		if (value is int)
		{
			this.WriteValue((uint)((int)value));
			return;
		}
		if (value is long)
		{
			this.WriteValue((uint)((long)value));
			return;
		}
		if (value is ulong)
		{
			this.WriteValue((uint)((ulong)value));
			return;
		}
		if (value is float)
		{
			this.WriteValue((uint)((float)value));
			return;
		}
		if (value is double)
		{
			this.WriteValue((uint)((double)value));
			return;
		}
		// Convert.ToUInt32 returns 0 for null and throws for negative, too large or unconvertible
		// values.
		this.WriteValue(Convert.ToUInt32(value));
	}

	public override TypedValue Copy()
	{
		UIntValue copy = new UIntValue();
		copy.WriteValue(this.value);
		copy.SetName(this.GetName());
		return copy;
	}

	public override ValueKind GetKind()
	{
		return ValueKind.UInt32;
	}

	public override TypedValue AssignFrom(TypedValue value)
	{
		// The name is copied before the kind check, so it changes even when an unsupported kind
		// throws.
		this.SetName(value.GetName());
		switch (value.GetKind())
		{
		case ValueKind.Boolean:
			// True becomes 1 and false 0.
			this.WriteValue(Convert.ToByte(((BoolValue)value).GetBool()));
			break;
		case ValueKind.Byte:
			this.WriteValue(((ByteValue)value).GetByte());
			break;
		case ValueKind.Int16:
			this.WriteValue((uint)((ShortValue)value).Value());
			break;
		case ValueKind.Int32:
			this.WriteValue((uint)((IntValue)value).GetIntValue());
			break;
		case ValueKind.SByte:
			this.WriteValue((uint)((SByteValue)value).GetValue());
			break;
		case ValueKind.UInt16:
			this.WriteValue(((UInt16Variant)value).Value());
			break;
		case ValueKind.UInt32:
			this.WriteValue(((UIntValue)value).ReadValue());
			break;
		case ValueKind.Int64:
			// Keeps only the low 32 bits, e.g. 4294967297 becomes 1.
			this.WriteValue((uint)((LongValue)value).GetLong());
			break;
		case ValueKind.UInt64:
			this.WriteValue((uint)((ULongValue)value).GetUlong());
			break;
		case ValueKind.Enum:
			this.WriteValue(Convert.ToUInt32(((EnumValue)value).GetEnum()));
			break;
		case ValueKind.Object:
			this.WriteValue(Convert.ToUInt32(((ObjectValue)value).ReadPayload()));
			break;
		case ValueKind.IntPtr:
			this.WriteValue((uint)(int)((NativeIntValue)value).GetNativeValue());
			break;
		case ValueKind.UIntPtr:
			this.WriteValue((uint)((NUIntValue)value).GetNativeUnsigned());
			break;
		case ValueKind.Float:
			this.WriteValue((uint)((FloatValue)value).GetFloat());
			break;
		case ValueKind.Double:
			this.WriteValue((uint)((DoubleValue)value).GetDouble());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
