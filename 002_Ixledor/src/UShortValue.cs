using System;

/// <summary>
/// A ushort holder identified as Kind 4. It converts from most numeric kinds, bool, string and
/// object.
/// </summary>
internal sealed class UShortValue : TypedValue
{
	private ushort number;

	public UShortValue()
	{
	}

	public ushort GetValue()
	{
		return number;
	}

	public void SetValue(ushort newValue)
	{
		number = newValue;
	}

	public override object BoxedValue
	{
		get { return GetValue(); }
		set
		{
			// These casts wrap in the default unchecked context: int 70000 gives 4464, and -1
			// gives 65535. Float and double also drop the fraction, so 3.9 gives 3.
			if (value is short)
				SetValue((ushort)(short)value);
			else if (value is int)
				SetValue((ushort)(int)value);
			else if (value is long)
				SetValue((ushort)(long)value);
			else if (value is uint)
				SetValue((ushort)(uint)value);
			else if (value is ulong)
				SetValue((ushort)(ulong)value);
			else if (value is float)
				SetValue((ushort)(float)value);
			else if (value is double)
				SetValue((ushort)(double)value);
			else
				SetValue(Convert.ToUInt16(value));
		}
	}

	public override TypedValue Clone()
	{
		UShortValue copy = new UShortValue();
		copy.SetValue(number);
		copy.SetLabel(GetLabel());
		return copy;
	}

	public override int Kind
	{
		get { return 4; }
	}

	public override TypedValue CopyFrom(TypedValue source)
	{
		SetLabel(source.GetLabel());
		switch (source.Kind)
		{
			case 23:
				// true becomes 1 and false becomes 0.
				SetValue((ushort)Convert.ToByte(((BoolValue)source).GetValue()));
				break;
			case 0:
				SetValue((ushort)((IntValue)source).GetValue());
				break;
			case 14:
				SetValue((ushort)((ShortValue)source).GetValue());
				break;
			case 9:
				SetValue((ushort)((SByteValue)source).GetValue());
				break;
			case 18:
				SetValue((ushort)((UInt8Value)source).GetValue());
				break;
			case 4:
				SetValue(((UShortValue)source).GetValue());
				break;
			case 11:
				SetValue((ushort)((UIntValue)source).GetValue());
				break;
			case 3:
				SetValue((ushort)((LongValue)source).GetValue());
				break;
			case 1:
				SetValue((ushort)((ULongValue)source).GetValue());
				break;
			case 7:
				// The string path goes through Convert, so "70000" throws OverflowException, while
				// an IntValue of 70000 wraps instead.
				SetValue(Convert.ToUInt16((object)((StringValue)source).GetValue()));
				break;
			case 20:
				SetValue(Convert.ToUInt16(((ObjectValue)source).GetValue()));
				break;
			case 2:
				SetValue((ushort)(int)((NativeIntValue)source).Value);
				break;
			case 5:
				SetValue((ushort)(uint)((NativeUIntValue)source).GetValue());
				break;
			case 15:
				SetValue((ushort)((SingleValue)source).GetValue());
				break;
			case 16:
				SetValue((ushort)((DoubleValue)source).GetValue());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
