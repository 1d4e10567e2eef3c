/// <summary>
/// Collects bytes into four-byte blocks and hands each full block to the subclass's ProcessBlock,
/// counting every byte written; Pad then appends 0x80, zero fill to a block boundary and the bit
/// length, and calls Finish.
/// </summary>
internal abstract class BlockHash : IByteStream
{
	private long byteCount;

	private int bufferOffset;

	private readonly byte[] buffer = new byte[4];

	public abstract int Read();

	public abstract int Read(byte[] output, int offset);

	internal abstract void WriteLength(long bitLength);

	internal abstract void ProcessBlock(byte[] input, int offset);

	internal abstract void Finish();

	public BlockHash()
	{
	}

	public void Write(byte[] input, int offset, int length)
	{
		// Tops up a partly filled buffer first, so the direct block processing below starts only
		// on a block boundary.
		while (bufferOffset != 0 && length > 0)
		{
			Write(input[offset]);
			offset++;
			length--;
		}
		// Strictly greater, so a tail of exactly four bytes goes through Write(byte), which
		// processes it and counts it.
		while (length > buffer.Length)
		{
			ProcessBlock(input, offset);
			offset += buffer.Length;
			length -= buffer.Length;
			byteCount += buffer.Length;
		}
		while (length > 0)
		{
			Write(input[offset]);
			offset++;
			length--;
		}
	}

	public void Write(byte input)
	{
		buffer[bufferOffset++] = input;
		if (bufferOffset == buffer.Length)
		{
			ProcessBlock(buffer, 0);
			bufferOffset = 0;
		}
		byteCount++;
	}

	public void Pad()
	{
		// Taken before padding because the padding writes also raise byteCount; e.g. 6 bytes give
		// 48, then 0x80 and one zero close the second block.
		long bitLength = byteCount << 3;
		Write((byte)128);
		while (bufferOffset != 0)
		{
			Write((byte)0);
		}
		WriteLength(bitLength);
		Finish();
	}

	public virtual void Reset()
	{
		byteCount = 0L;
		bufferOffset = 0;
		for (int i = 0; i < buffer.Length; i++)
		{
			buffer[i] = 0;
		}
	}
}
