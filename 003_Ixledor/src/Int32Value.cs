internal sealed class Int32Value : StateBase
{
	private int value;

	public int ReadValue()
	{
		return value;
	}

	public void WriteValue(int newValue)
	{
		value = newValue;
	}

	public override object GetBoxedValue()
	{
		return ReadValue();
	}

	/// <summary>
	/// Long and unsigned inputs keep their low 32 bits. Floats drop the fraction, e.g. 2.9 becomes
	/// 2. Other types go through Convert.ToInt32, which throws on overflow.
	/// </summary>
	public override void AssignBoxed(object boxed)
	{
		if (boxed is long longValue)
		{
			WriteValue((int)longValue);
		}
		else if (boxed is ushort ushortValue)
		{
			WriteValue((int)ushortValue);
		}
		else if (boxed is uint uintValue)
		{
			WriteValue((int)uintValue);
		}
		else if (boxed is ulong ulongValue)
		{
			WriteValue((int)ulongValue);
		}
		else if (boxed is float floatValue)
		{
			WriteValue((int)floatValue);
		}
		else if (boxed is double doubleValue)
		{
			WriteValue((int)doubleValue);
		}
		else
		{
			WriteValue(global::System.Convert.ToInt32(boxed));
		}
	}

	/// <summary>
	/// The copy keeps both the value and the tag.
	/// </summary>
	public override StateBase Clone()
	{
		Int32Value clone = new Int32Value();
		clone.WriteValue(value);
		clone.SetTag(GetTag());
		return clone;
	}

	public override ValueKind GetDataType()
	{
		return ValueKind.Int32;
	}

	/// <summary>
	/// The tag is copied first, so it changes even when the source kind is rejected. Unknown kinds
	/// throw ArgumentOutOfRangeException. Int64, enum and object sources throw on overflow; UInt32
	/// and UInt64 casts wrap.
	/// </summary>
	public override StateBase CopyFrom(StateBase source)
	{
		SetTag(source.GetTag());
		switch (source.GetDataType())
		{
		case ValueKind.Boolean:
			// true becomes 1, false becomes 0.
			WriteValue((int)global::System.Convert.ToByte(((BooleanValue)source).Value()));
			break;
		case ValueKind.Byte:
			WriteValue(((ByteValue)source).Value());
			break;
		case ValueKind.Int16:
			WriteValue(((ShortHolder)source).GetShort());
			break;
		case ValueKind.Int32:
			WriteValue(((Int32Value)source).ReadValue());
			break;
		case ValueKind.SByte:
			WriteValue(((SByteValue)source).Value());
			break;
		case ValueKind.Float:
			WriteValue((int)((FloatValue)source).Value());
			break;
		case ValueKind.Int64:
			WriteValue(global::System.Convert.ToInt32(((Int64Value)source).Value()));
			break;
		case ValueKind.Enum:
			WriteValue(global::System.Convert.ToInt32(((EnumValueWrapper)source).Value()));
			break;
		case ValueKind.Object:
			WriteValue(global::System.Convert.ToInt32(((SourceHolder)source).Value()));
			break;
		case ValueKind.IntPtr:
			WriteValue((int)((IntPtrValue)source).ReadPointer());
			break;
		case ValueKind.UIntPtr:
			WriteValue((int)((NativeUIntValue)source).GetPointer());
			break;
		case ValueKind.Single:
			WriteValue((int)((SingleValue)source).Value());
			break;
		case ValueKind.Char:
			WriteValue((int)((CharValue2)source).Value());
			break;
		case ValueKind.UInt64:
			WriteValue((int)((ULongValue)source).Value());
			break;
		case ValueKind.UInt32:
			WriteValue((int)((UInt32Value)source).Value());
			break;
		default:
			throw new global::System.ArgumentOutOfRangeException();
		}
		return this;
	}
}
