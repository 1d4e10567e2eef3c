internal sealed partial class ByteSequence : IByteTransformer, System.IDisposable
{
	/// <summary>
	/// Every byte is stored as MaskByte of its value and its own index, so it can only be read back
	/// through UnmaskByte at that same position.
	/// </summary>
	private System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();

	public ByteSequence()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		return bytes.Count;
	}

	public void Clear()
	{
		bytes.Clear();
	}

	public IByteTransformer CreateNew()
	{
		return new ByteSequence();
	}

	public void Dispose()
	{
		Clear();
		bytes = null;
	}

	public void ReadByteAt(int index, out byte value)
	{
		value = UnmaskByte(bytes[index], index);
	}

	/// <summary>
	/// Writing past the end pads the list. With 2 stored bytes and index 4, masked zeros are
	/// appended at 2 and 3, then the value at 4. An index already in range is overwritten in place.
	/// </summary>
	public void TransformByte(int index, ref byte value)
	{
		int count = bytes.Count;
		while (true)
		{
			if (count > index)
			{
				bytes[index] = MaskByte(value, index);
				break;
			}
			if (count == index)
			{
				bytes.Add(MaskByte(value, count));
				break;
			}
			bytes.Add(MaskByte(0, count));
			count++;
		}
	}
}
