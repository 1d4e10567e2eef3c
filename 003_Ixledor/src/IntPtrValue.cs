using System;

internal sealed class IntPtrValue : StateBase
{
	private nint pointer;

	public nint ReadPointer()
	{
		return pointer;
	}

	public void WritePointer(nint newPointer)
	{
		pointer = newPointer;
	}

	public override StateBase Clone()
	{
		IntPtrValue clone = new IntPtrValue();
		clone.WritePointer(pointer);
		clone.SetTag(GetTag());
		return clone;
	}

	public override object GetBoxedValue()
	{
		return ReadPointer();
	}

	public override void AssignBoxed(object boxed)
	{
		// Unboxing cast: boxed must be a native int, or an InvalidCastException is thrown.
		WritePointer((nint)boxed);
	}

	public override ValueKind GetDataType()
	{
		return ValueKind.IntPtr;
	}

	/// <summary>
	/// The tag is copied before the kind check, so it changes even when the kind is rejected. Float
	/// passes through int and drops the fraction. UInt64 values above long.MaxValue become
	/// negative. Int64 values too large for a 32-bit process throw OverflowException.
	/// </summary>
	public override StateBase CopyFrom(StateBase source)
	{
		SetTag(source.GetTag());
		switch (source.GetDataType())
		{
		case ValueKind.IntPtr:
			WritePointer(((IntPtrValue)source).pointer);
			break;
		case ValueKind.Byte:
			WritePointer((nint)((ByteValue)source).Value());
			break;
		case ValueKind.Int16:
			WritePointer((nint)((ShortHolder)source).GetShort());
			break;
		case ValueKind.Int32:
			WritePointer(((Int32Value)source).ReadValue());
			break;
		case ValueKind.SByte:
			WritePointer((nint)((SByteValue)source).Value());
			break;
		case ValueKind.Float:
			WritePointer((nint)(int)((FloatValue)source).Value());
			break;
		case ValueKind.UInt32:
			WritePointer((IntPtr)(long)((UInt32Value)source).Value());
			break;
		case ValueKind.Int64:
			WritePointer((IntPtr)((Int64Value)source).Value());
			break;
		case ValueKind.UInt64:
			WritePointer((IntPtr)(long)((ULongValue)source).Value());
			break;
		case ValueKind.Object:
			WritePointer((nint)((SourceHolder)source).Value());
			break;
		case ValueKind.Single:
			WritePointer((IntPtr)(long)((SingleValue)source).Value());
			break;
		case ValueKind.Enum:
			WritePointer(new IntPtr(Convert.ToInt64(((EnumValueWrapper)source).Value())));
			break;
		case ValueKind.Char:
			WritePointer((IntPtr)(long)((CharValue2)source).Value());
			break;
		case ValueKind.NativeHandle:
		{
			NativeHandleValue handle = (NativeHandleValue)source;
			WritePointer(handle.Value());
			break;
		}
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
