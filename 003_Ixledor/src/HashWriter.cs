/// <summary>
/// Produces output bytes from an IByteStream: each chunk is read into state, then the running
/// counter and that chunk are written back before the next read. Write(byte[]) and Write(long) mix
/// input in, and each public call locks the instance.
/// </summary>
internal sealed class HashWriter : IBufferWriter
{
	private readonly IByteStream stream;

	private readonly byte[] state;

	private long counter;

	public HashWriter(IByteStream source)
	{
		stream = source;
		// The no-argument Read gives the chunk size, so state matches one stream output.
		state = new byte[source.Read()];
		counter = 1L;
	}

	public void Write(byte[] data)
	{
		lock (this)
		{
			WriteBytes(data);
		}
	}

	public void Write(long value)
	{
		lock (this)
		{
			// Each of the eight bytes of value, low byte first, goes to the stream.
			for (int i = 0; i != 8; i++)
			{
				stream.Write((byte)value);
				value >>= 8;
			}
		}
	}

	public void SendBlock(byte[] data)
	{
		// Overwrites the whole of data with output bytes.
		Write(data, 0, data.Length);
	}

	public void Write(byte[] data, int offset, int length)
	{
		lock (this)
		{
			int position = 0;
			ReadState(state);
			int end = offset + length;
			for (int i = offset; i < end; i++)
			{
				if (position == state.Length)
				{
					WriteCounter(counter++);
					WriteBytes(state);
					ReadState(state);
					position = 0;
				}
				data[i] = state[position++];
			}
			// Runs even when length is zero, so every call advances the counter and feeds the last
			// chunk back.
			WriteCounter(counter++);
			WriteBytes(state);
		}
	}

	private void ReadState(byte[] output)
	{
		stream.Read(output, 0);
	}

	private void WriteCounter(long value)
	{
		for (int i = 0; i != 8; i++)
		{
			stream.Write((byte)value);
			value >>= 8;
		}
	}

	private void WriteBytes(byte[] data)
	{
		stream.Write(data, 0, data.Length);
	}
}
