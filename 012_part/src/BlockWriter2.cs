internal sealed class BlockWriter2 : IBlockWriter {
	private readonly IBufferWriter writer;
	private readonly byte[] state;
	private long counter;

	public BlockWriter2(IBufferWriter source) {
		writer = source;
		// The first byte read from the source sets the block size, from 0 to 255.
		state = new byte[source.ReadByte()];
		counter = 1;
	}

	public void WriteBuffer(byte[] data) {
		lock (this)
			Absorb(data);
	}

	public void WriteLong(long value) {
		lock (this)
		{
			for (var i = 0; i != 8; i++) {
				writer.WriteByte((byte)value);
				value >>= 8;
			}
		}
	}

	public void WriteFooter(byte[] data) {
		WriteSegment(data, 0, data.Length);
	}

	/// <summary>
	/// Fills data from successive state blocks. Each refill writes the current counter as 8
	/// little-endian bytes, then writes the block back.
	/// </summary>
	public void WriteSegment(byte[] data, int offset, int count) {
		lock (this) {
			var position = 0;
			ReadState(state);
			var end = offset + count;
			int j;
			long w;
			for (j = offset; j < end; j++) {
				if (position == state.Length) {
					counter = (w = counter) + 1;
					WriteCounter(w);
					Absorb(state);
					ReadState(state);
					position = 0;
				}
				data[j] = state[position++];
			}
			// A final counter and block are written even when count is 0.
			counter = (w = counter) + 1;
			WriteCounter(w);
			Absorb(state);
		}
	}

	void ReadState(byte[] buffer) {
		writer.ReadBytes(buffer, 0);
	}

	void WriteCounter(long value) {
		for (var index = 0; index != 8; index++) {
			writer.WriteByte((byte)value);
			value >>= 8;
		}
	}

	void Absorb(byte[] buffer) {
		writer.WriteBytes(buffer, 0, buffer.Length);
	}
}
