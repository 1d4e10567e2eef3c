using System;
using System.Collections.Generic;

internal sealed partial class ByteList : ByteStore, IDisposable
{
	private List<byte> bytes = new List<byte>();

	public ByteList()
	{
	}

	public int GetCount()
	{
		return bytes.Count;
	}

	public void Clear()
	{
		bytes.Clear();
	}

	public ByteStore CreateNew()
	{
		return new ByteList();
	}

	public void Dispose()
	{
		Clear();
		// After Dispose, every other member throws NullReferenceException.
		bytes = null;
	}

	public void ReadAt(int index, out byte value)
	{
		// Each byte is decoded with its own index, so reads must use the index it was written at.
		value = DecodeByte(bytes[index], index);
	}

	public void WriteAt(int index, ref byte value)
	{
		int count = bytes.Count;
		// Writing past the end pads the gap with encoded zeros. For example, with count 2 and
		// index 5, positions 2 to 4 are filled before 5 is appended.
		while (count < index)
		{
			bytes.Add(EncodeByte(0, count));
			count++;
		}

		if (count > index)
		{
			bytes[index] = EncodeByte(value, index);
		}
		else
		{
			bytes.Add(EncodeByte(value, count));
		}
	}
}
