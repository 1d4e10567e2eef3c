using System;

/// <summary>
/// A double holder identified as Kind 16. It converts from the numeric kinds and from ObjectValue.
/// </summary>
internal sealed class DoubleValue : TypedValue
{
	private double number;

	public DoubleValue()
	{
	}

	public double GetValue()
	{
		return number;
	}

	public void SetValue(double newValue)
	{
		number = newValue;
	}

	public override object BoxedValue
	{
		get { return GetValue(); }
		set { SetValue(Convert.ToDouble(value)); }
	}

	public override TypedValue Clone()
	{
		DoubleValue copy = new DoubleValue();
		copy.SetValue(number);
		copy.SetLabel(GetLabel());
		return copy;
	}

	public override int Kind
	{
		get { return 16; }
	}

	public override TypedValue CopyFrom(TypedValue source)
	{
		// The label is copied before the switch, so an unsupported kind throws only after the
		// label has already changed.
		SetLabel(source.GetLabel());
		switch (source.Kind)
		{
			case 16:
				SetValue(((DoubleValue)source).GetValue());
				break;
			case 15:
				SetValue((double)((SingleValue)source).GetValue());
				break;
			case 0:
				SetValue((double)((IntValue)source).GetValue());
				break;
			case 14:
				SetValue((double)((ShortValue)source).GetValue());
				break;
			case 9:
				SetValue((double)((SByteValue)source).GetValue());
				break;
			case 3:
				// Values above 2^53 can lose precision; for example, 9007199254740993 becomes
				// 9007199254740992.
				SetValue((double)((LongValue)source).GetValue());
				break;
			case 18:
				SetValue((double)((UInt8Value)source).GetValue());
				break;
			case 4:
				SetValue((double)((UShortValue)source).GetValue());
				break;
			case 11:
				SetValue((double)((UIntValue)source).GetValue());
				break;
			case 1:
				SetValue((double)((ULongValue)source).GetValue());
				break;
			case 20:
				// The held object must be a boxed double. A boxed int or any other type throws
				// InvalidCastException.
				SetValue((double)((ObjectValue)source).GetValue());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
