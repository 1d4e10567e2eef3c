using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

/// <summary>
/// A seekable in-memory byte stream over one array. The readable window runs from origin to length,
/// and capacity bounds it within the array. Only the int-capacity constructor makes it growable.
/// </summary>
internal sealed class ByteBuffer : IDisposable
{
	private byte[] buffer;
	private int origin;
	private int position;
	private int length;
	private int capacity;
	private bool expandable;
	private bool writable;
	private bool exposable;
	private bool isOpen;
	private bool disposed;

	public ByteBuffer() : this(0)
	{
	}

	public ByteBuffer(int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616312), StringDecoder.GetString(1141616311));
		}
		buffer = new byte[capacity];
		this.capacity = capacity;
		expandable = true;
		writable = true;
		exposable = true;
		origin = 0;
		isOpen = true;
	}

	public ByteBuffer(byte[] buffer) : this(buffer, true)
	{
	}

	public ByteBuffer(byte[] buffer, bool writable)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141616269), StringDecoder.GetString(1141616224));
		}
		// Wraps the caller's array without copying it. The buffer is not expandable, and GetBuffer
		// refuses to return the array.
		this.buffer = buffer;
		length = capacity = buffer.Length;
		this.writable = writable;
		exposable = false;
		origin = 0;
		isOpen = true;
	}

	public ByteBuffer(byte[] buffer, int index, int count) : this(buffer, index, count, true, false)
	{
	}

	public ByteBuffer(byte[] buffer, int index, int count, bool writable) : this(buffer, index, count, writable, false)
	{
	}

	public ByteBuffer(byte[] buffer, int index, int count, bool writable, bool publiclyVisible)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141616504), StringDecoder.GetString(1141616224));
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616503), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616482), StringDecoder.GetString(1141616197));
		}
		if (buffer.Length - index < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		this.buffer = buffer;
		// The window is [index, index + count) of the caller's array. With index 4 and count 10,
		// origin is 4, length is 14 and GetLength returns 10. The buffer is not expandable, so
		// writes cannot go past index + count.
		origin = position = index;
		length = capacity = index + count;
		this.writable = writable;
		exposable = publiclyVisible;
		expandable = false;
		isOpen = true;
	}

	public bool CanRead()
	{
		return isOpen;
	}

	public bool CanSeek()
	{
		return isOpen;
	}

	public bool CanWrite()
	{
		return writable;
	}

	public void Close()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public void Dispose()
	{
		Close();
	}

	private void Dispose(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				isOpen = false;
				writable = false;
				expandable = false;
			}
			// Closing only clears the flags and keeps the array, so ToArray still works
			// afterwards.
			disposed = true;
		}
	}

	/// <summary>
	/// Grows to at least 256 bytes and at least double the current capacity; with capacity 300 and
	/// a request for 301 the new size is 600. Returns true only when storage was reallocated, which
	/// tells callers that the bytes past length are already zero.
	/// </summary>
	private bool EnsureCapacity(int value)
	{
		if (value < 0)
		{
			throw new IOException(StringDecoder.GetString(1141616473));
		}
		if (value > capacity)
		{
			int newCapacity = value;
			if (newCapacity < 256)
			{
				newCapacity = 256;
			}
			if (newCapacity < capacity * 2)
			{
				newCapacity = capacity * 2;
			}
			SetCapacity(newCapacity);
			return true;
		}
		return false;
	}

	public void Flush()
	{
	}

	public byte[] GetBuffer()
	{
		if (!exposable)
		{
			throw new UnauthorizedAccessException(StringDecoder.GetString(1141616455));
		}
		return buffer;
	}

	/// <summary>
	/// Unlike GetBuffer, returns the array whatever exposable says. Indices in it are absolute, not
	/// relative to origin.
	/// </summary>
	internal byte[] GetRawBuffer()
	{
		return buffer;
	}

	internal void GetRange(out int start, out int end)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		start = origin;
		end = length;
	}

	internal int GetPosition()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return position;
	}

	internal int ReadInt32()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		// Position advances before the bounds check. On a short read it is left at length, so the
		// remaining bytes count as consumed before the exception.
		int end = position += 4;
		if (end > length)
		{
			position = length;
			throw new Exception(StringDecoder.GetString(1141616388));
		}
		// Little-endian: the bytes 01 02 00 00 read as 0x0201 = 513.
		return buffer[end - 4] | buffer[end - 3] << 8 | buffer[end - 2] << 16 | buffer[end - 1] << 24;
	}

	internal int SkipBytes(int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		// Returns the number of bytes actually skipped, clamped to what is left; a negative count
		// skips nothing and returns 0.
		int skipped = length - position;
		if (skipped > count)
		{
			skipped = count;
		}
		if (skipped < 0)
		{
			skipped = 0;
		}
		position += skipped;
		return skipped;
	}

	public int GetCapacity()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return capacity - origin;
	}

	public void SetCapacity(int value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (value != capacity)
		{
			if (!expandable)
			{
				throw new Exception(StringDecoder.GetString(1141616619));
			}
			// Capacity can never drop below length, and a value of 0 drops the array entirely.
			if (value < length)
			{
				throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616587), StringDecoder.GetString(1141616582));
			}
			if (value > 0)
			{
				byte[] newBuffer = new byte[value];
				if (length > 0)
				{
					// Copies from index 0, not from origin, so absolute indices such as origin and
					// position stay valid in the new array.
					Buffer.BlockCopy(buffer, 0, newBuffer, 0, length);
				}
				buffer = newBuffer;
			}
			else
			{
				buffer = null;
			}
			capacity = value;
		}
	}

	public long GetLength()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return length - origin;
	}

	public long GetRelativePosition()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		return position - origin;
	}

	public void SetPosition(long value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (value < 0L)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616537), StringDecoder.GetString(1141616197));
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141616532), StringDecoder.GetString(1141616515));
		}
		position = origin + (int)value;
	}

	public int Read(byte[] destination, int offset, int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (destination == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614680), StringDecoder.GetString(1141616224));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614679), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614658), StringDecoder.GetString(1141616197));
		}
		if (destination.Length - offset < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		int available = length - position;
		if (available > count)
		{
			available = count;
		}
		if (available <= 0)
		{
			return 0;
		}
		// Counts of up to 8 bytes are copied with a loop and larger ones with Buffer.BlockCopy;
		// both paths copy the same bytes.
		if (available <= 8)
		{
			int i = available;
			while (--i >= 0)
			{
				destination[offset + i] = buffer[position + i];
			}
		}
		else
		{
			Buffer.BlockCopy(buffer, position, destination, offset, available);
		}
		position += available;
		return available;
	}

	public int ReadByte()
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (position >= length)
		{
			return -1;
		}
		return buffer[position++];
	}

	public long Seek(long offset, SeekOrigin loc)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (offset > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614649), StringDecoder.GetString(1141616515));
		}
		switch (loc)
		{
		case SeekOrigin.Begin:
			if (offset < 0L)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			// Begin is relative to origin, but the value returned is the absolute index into the
			// array.
			position = origin + (int)offset;
			break;
		case SeekOrigin.Current:
			if (offset + position < origin)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			position += (int)offset;
			break;
		case SeekOrigin.End:
			if (length + offset < origin)
			{
				throw new IOException(StringDecoder.GetString(1141614644));
			}
			position = length + (int)offset;
			break;
		default:
			throw new ArgumentException(StringDecoder.GetString(1141614608));
		}
		return position;
	}

	public void SetLength(long value)
	{
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614809), StringDecoder.GetString(1141616515));
		}
		// The final length is origin + value and must fit in an int; with origin 4 and value 10
		// the length becomes 14. Position is pulled back if it lies beyond the new end.
		if (value < 0L || value > int.MaxValue - origin)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614804), StringDecoder.GetString(1141616515));
		}
		int newLength = origin + (int)value;
		// Without a reallocation, the bytes between the old and new length may still hold data
		// from earlier writes or a truncation, so they are cleared.
		if (!EnsureCapacity(newLength) && newLength > length)
		{
			Array.Clear(buffer, length, newLength - length);
		}
		length = newLength;
		if (position > newLength)
		{
			position = newLength;
		}
	}

	public byte[] ToArray()
	{
		byte[] copy = new byte[length - origin];
		Buffer.BlockCopy(buffer, origin, copy, 0, length - origin);
		return copy;
	}

	public void Write(byte[] source, int offset, int count)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614787), StringDecoder.GetString(1141616224));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614782), StringDecoder.GetString(1141616197));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.GetString(1141614773), StringDecoder.GetString(1141616197));
		}
		if (source.Length - offset < count)
		{
			throw new ArgumentException(StringDecoder.GetString(1141615947));
		}
		int end = position + count;
		if (end < 0)
		{
			throw new IOException(StringDecoder.GetString(1141616473));
		}
		if (end > length)
		{
			// Position can sit past length after Seek or SetPosition, and the gap from length up
			// to the write must read back as zeros.
			bool mustZero = position > length;
			if (end > capacity && EnsureCapacity(end))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				Array.Clear(buffer, length, end - length);
			}
			length = end;
		}
		if (count <= 8)
		{
			int i = count;
			while (--i >= 0)
			{
				buffer[position + i] = source[offset + i];
			}
		}
		else
		{
			Buffer.BlockCopy(source, offset, buffer, position, count);
		}
		position = end;
	}

	public void WriteByte(byte value)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (!writable)
		{
			throw new Exception(StringDecoder.GetString(1141614833));
		}
		if (position >= length)
		{
			int newLength = position + 1;
			bool mustZero = position > length;
			if (newLength >= capacity && EnsureCapacity(newLength))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				// Only the gap before position is cleared, because the byte at position is written
				// next.
				Array.Clear(buffer, length, position - length);
			}
			length = newLength;
		}
		buffer[position++] = value;
	}

	public void WriteTo(Stream stream)
	{
		if (!isOpen)
		{
			throw new Exception(StringDecoder.GetString(1141616412));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141614752), StringDecoder.GetString(1141614751));
		}
		stream.Write(buffer, origin, length - origin);
	}
}

internal sealed class Sha1Hasher : HashAlgorithmBase
{
	private const int DigestLength = 20;
	private const int K1 = 1518500249;
	private const int K2 = 1859775393;
	private const int K3 = -1894007588;
	private const int K4 = -899497514;

	private int h1;
	private int h2;
	private int h3;
	private int h4;
	private int h5;
	private int wordOffset;
	private readonly int[] words = new int[80];

	public Sha1Hasher()
	{
		Reset();
	}

	/// <summary>
	/// Writes 20 bytes big-endian starting at offset, so output needs 20 bytes of room there. The
	/// hasher is reset afterwards and can start a new message.
	/// </summary>
	public override int DoFinal(byte[] output, int offset)
	{
		Finish();
		UnpackWord(h1, output, offset);
		UnpackWord(h2, output, offset + 4);
		UnpackWord(h3, output, offset + 8);
		UnpackWord(h4, output, offset + 12);
		UnpackWord(h5, output, offset + 16);
		Reset();
		return DigestLength;
	}

	private static int Choose(int x, int y, int z)
	{
		return x & y | ~x & z;
	}

	private static int Majority(int x, int y, int z)
	{
		return x & y | x & z | y & z;
	}

	public override int GetDigestLength()
	{
		return DigestLength;
	}

	private static int Parity(int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	private static int Rotate(int value, int bits)
	{
		return value << bits | value >> (32 - bits);
	}

	internal override void ProcessBlock()
	{
		// Expands the 16 input words to 80; words 16 to 79 are recomputed for every block.
		for (int i = 16; i < 80; i++)
		{
			int t = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
			words[i] = Rotate(t, 1);
		}

		int a = h1;
		int b = h2;
		int c = h3;
		int d = h4;
		int e = h5;
		int idx = 0;

		// Each of the four rounds runs 20 steps as four passes of five. Rotating which variable
		// plays which role stands in for shifting a through e after every step.
		for (int j = 0; j < 4; j++)
		{
			e += Rotate(a, 5) + Choose(b, c, d) + words[idx++] + K1;
			b = Rotate(b, 30);
			d += Rotate(e, 5) + Choose(a, b, c) + words[idx++] + K1;
			a = Rotate(a, 30);
			c += Rotate(d, 5) + Choose(e, a, b) + words[idx++] + K1;
			e = Rotate(e, 30);
			b += Rotate(c, 5) + Choose(d, e, a) + words[idx++] + K1;
			d = Rotate(d, 30);
			a += Rotate(b, 5) + Choose(c, d, e) + words[idx++] + K1;
			c = Rotate(c, 30);
		}

		for (int j = 0; j < 4; j++)
		{
			e += Rotate(a, 5) + Parity(b, c, d) + words[idx++] + K2;
			b = Rotate(b, 30);
			d += Rotate(e, 5) + Parity(a, b, c) + words[idx++] + K2;
			a = Rotate(a, 30);
			c += Rotate(d, 5) + Parity(e, a, b) + words[idx++] + K2;
			e = Rotate(e, 30);
			b += Rotate(c, 5) + Parity(d, e, a) + words[idx++] + K2;
			d = Rotate(d, 30);
			a += Rotate(b, 5) + Parity(c, d, e) + words[idx++] + K2;
			c = Rotate(c, 30);
		}

		for (int j = 0; j < 4; j++)
		{
			e += Rotate(a, 5) + Majority(b, c, d) + words[idx++] + K3;
			b = Rotate(b, 30);
			d += Rotate(e, 5) + Majority(a, b, c) + words[idx++] + K3;
			a = Rotate(a, 30);
			c += Rotate(d, 5) + Majority(e, a, b) + words[idx++] + K3;
			e = Rotate(e, 30);
			b += Rotate(c, 5) + Majority(d, e, a) + words[idx++] + K3;
			d = Rotate(d, 30);
			a += Rotate(b, 5) + Majority(c, d, e) + words[idx++] + K3;
			c = Rotate(c, 30);
		}

		for (int j = 0; j < 4; j++)
		{
			e += Rotate(a, 5) + Parity(b, c, d) + words[idx++] + K4;
			b = Rotate(b, 30);
			d += Rotate(e, 5) + Parity(a, b, c) + words[idx++] + K4;
			a = Rotate(a, 30);
			c += Rotate(d, 5) + Parity(e, a, b) + words[idx++] + K4;
			e = Rotate(e, 30);
			b += Rotate(c, 5) + Parity(d, e, a) + words[idx++] + K4;
			d = Rotate(d, 30);
			a += Rotate(b, 5) + Parity(c, d, e) + words[idx++] + K4;
			c = Rotate(c, 30);
		}

		h1 += a;
		h2 += b;
		h3 += c;
		h4 += d;
		h5 += e;

		// Words 0 to 15 are zeroed so that the padding and length words of a following block start
		// from zero.
		wordOffset = 0;
		for (int i = 0; i < 16; i++)
		{
			words[i] = 0;
		}
	}

	/// <summary>
	/// The 64-bit bit count must occupy words 14 and 15 of a block, high word first. If data
	/// already reaches past word 14, the current block is processed first and the count goes into a
	/// fresh, zeroed block.
	/// </summary>
	internal override void AppendLength(long bitLength)
	{
		if (wordOffset > 14)
		{
			ProcessBlock();
		}
		words[14] = (int)(bitLength >> 32);
		words[15] = (int)(bitLength & 0xFFFFFFFFL);
	}

	internal override void AppendWord(byte[] input, int offset)
	{
		// Packs four bytes big-endian. The 16th word completes a block and triggers ProcessBlock.
		words[wordOffset++] = (input[offset] & 0xFF) << 24 | (input[offset + 1] & 0xFF) << 16 | (input[offset + 2] & 0xFF) << 8 | input[offset + 3] & 0xFF;
		if (wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	public override void Reset()
	{
		base.Reset();
		// These are the initial chaining values; Reset restores them so one instance can hash many
		// messages.
		h1 = 1732584193;
		h2 = -271733879;
		h3 = -1732584194;
		h4 = 271733878;
		h5 = -1009589776;
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	private static void UnpackWord(int word, byte[] output, int offset)
	{
		output[offset++] = (byte)(word >> 24);
		output[offset++] = (byte)(word >> 16);
		output[offset++] = (byte)(word >> 8);
		output[offset++] = (byte)word;
	}
}

internal sealed class StateHolder : NodeBase
{
	private Handle2 handle;
	private string label;
	private bool enabled;

	public StateHolder()
	{
	}

	public Handle2 GetHandle()
	{
		return handle;
	}

	public void SetHandle(Handle2 value)
	{
		handle = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public override Kind GetKind()
	{
		return Kind.State;
	}
}

internal sealed class ContextWrapper : ContextBase
{
	private readonly Host host;

	public ContextWrapper(Host host, Scope scope) : base(scope, host.GetContext().GetBitLength())
	{
		this.host = host;
	}

	public Host GetHost()
	{
		return host;
	}
}

internal sealed class BufferedReader : IBinaryWriter
{
	private readonly IBinaryWriter source;
	private readonly byte[] buffer;
	private int available;

	public BufferedReader(IBinaryWriter source, int bufferSize)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.GetString(1141632867));
		}
		if (bufferSize < 2)
		{
			throw new ArgumentException(StringDecoder.GetString(1141632862), StringDecoder.GetString(1141632819));
		}
		this.source = source;
		buffer = new byte[bufferSize];
	}

	/// <summary>
	/// Discards any buffered bytes so that output after reseeding comes only from the reseeded
	/// source.
	/// </summary>
	public void SetSeed(byte[] seed)
	{
		lock (this)
		{
			available = 0;
			source.SetSeed(seed);
		}
	}

	public void SetSeed(long seed)
	{
		lock (this)
		{
			available = 0;
			source.SetSeed(seed);
		}
	}

	public void ReadAll(byte[] bytes)
	{
		Fill(bytes, 0, bytes.Length);
	}

	public void Read(byte[] bytes, int start, int len)
	{
		Fill(bytes, start, len);
	}

	/// <summary>
	/// When the buffer is empty it is refilled completely from source, and bytes are then handed
	/// out from its end backwards.
	/// </summary>
	private void Fill(byte[] bytes, int start, int len)
	{
		lock (this)
		{
			int done = 0;
			while (done < len)
			{
				if (available < 1)
				{
					source.Read(buffer, 0, buffer.Length);
					available = buffer.Length;
				}
				bytes[start + done++] = buffer[--available];
			}
		}
	}
}

internal sealed class ModularExponentiation
{
	public ModularExponentiation()
	{
	}

	/// <summary>
	/// Computes first^firstExponent * second^secondExponent in one pass. Each bit of the longer
	/// exponent costs one Square, then one Multiply by first, by second or by their precomputed
	/// product, depending on which exponent bits are set. With exponents 5 (101) and 3 (011) the
	/// result goes first, then first^2*second, then first^5*second^3. If both exponents are zero
	/// the loop is skipped and the field's one is returned.
	/// </summary>
	private static Result ComputeModPow(Result first, Context firstExponent, Result second, Context secondExponent)
	{
		int bits = Math.Max(firstExponent.GetBitLength(), secondExponent.GetBitLength());
		Result both = first.Multiply(second);
		Result result = first.GetField().GetOne();
		for (int i = bits - 1; i >= 0; i--)
		{
			result = result.Square();
			if (firstExponent.TestBit(i))
			{
				if (secondExponent.TestBit(i))
				{
					result = result.Multiply(both);
				}
				else
				{
					result = result.Multiply(first);
				}
			}
			else if (secondExponent.TestBit(i))
			{
				result = result.Multiply(second);
			}
		}
		return result;
	}

	public static Result ModPow(Result first, Context firstExponent, Result second, Context secondExponent)
	{
		// Both bases must belong to the same field, because their product is precomputed and the
		// result starts from the first base's one.
		if (!first.GetField().Equals(second.GetField()))
		{
			throw new ArgumentException(StringDecoder.GetString(1141631464));
		}
		return ComputeModPow(first, firstExponent, second, secondExponent);
	}
}

internal sealed class Launcher
{
	public Launcher()
	{
	}

	/// <summary>
	/// Keeps only ASCII letters, digits and underscore, so "ab-c_1" becomes "abc_1". A null value
	/// throws.
	/// </summary>
	private static string Sanitize(string value)
	{
		string result = string.Empty;
		foreach (char c in value)
		{
			if (c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || c == '_')
			{
				result += c.ToString();
			}
		}
		return result;
	}

	public static void Run(string[] args)
	{
		// With no arguments, or with an unknown command, nothing happens.
		if (args.Length < 1)
		{
			return;
		}

		string command = args[0];
		if (command == StringDecoder.GetString(1141613618))
		{
			string keyPath = StringDecoder.GetString(1141613795) + ProductConstants.ProductName;
			if (!Ixledor.Library.Registry.KeyExists(RegistryHive.LocalMachine, keyPath))
			{
				Ixledor.Library.Registry.CreateKey(RegistryHive.LocalMachine, StringDecoder.GetString(1141613779), ProductConstants.ProductName ?? string.Empty);
			}

			// The install date is written only once, while the value is still empty. The creation
			// time of the install directory is used when that directory exists; otherwise the
			// current time is used.
			if (string.IsNullOrEmpty(Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613762))))
			{
				DateTime installDate = DateTime.Now;
				if (Directory.Exists(Ixledor.Library.Directories.Install(ProductConstants.ProductName)))
				{
					installDate = File.GetCreationTime(Ixledor.Library.Directories.Install(ProductConstants.ProductName));
				}
				// A fixed culture keeps the stored text independent of the user's locale settings.
				Ixledor.Library.Registry.WriteString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613762), installDate.ToString(StringDecoder.GetString(1141613744), CultureInfo.CreateSpecificCulture(StringDecoder.GetString(1141613736))));
			}

			string stored = Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613732));
			// A stored value containing any character that Sanitize would drop is discarded
			// entirely.
			if (!string.IsNullOrEmpty(stored) && !Sanitize(stored).Equals(stored))
			{
				stored = string.Empty;
			}

			string source = ProductConstants.ProductName;
			if (args.Length >= 3)
			{
				source = args[2];
			}
			source = Sanitize(source);

			string campaignFromFile = string.Empty;
			if (args.Length >= 2)
			{
				// The campaign comes from the file name in args[1]. It needs at least three
				// '_'-separated parts, with the last one ending in the expected suffix, and then
				// the part before last is used. For "dir\setup_camp_tail" that gives "camp" when
				// "tail" matches.
				string[] pathParts = args[1].Split(new char[] { '\\' });
				if (pathParts.Length != 0)
				{
					string[] nameParts = pathParts[pathParts.Length - 1].Split(new char[] { '_' });
					if (nameParts.Length >= 3 && nameParts[nameParts.Length - 1].EndsWith(StringDecoder.GetString(1141613713)))
					{
						campaignFromFile = Sanitize(nameParts[nameParts.Length - 2]);
					}
				}
			}

			// Stored values with more than two parts keep neither field. A single part counts as
			// the source when it equals the current source, and otherwise as the campaign.
			string[] storedParts = stored.Split(new char[] { '_' });
			string sourcePart = string.Empty;
			string campaignPart = string.Empty;
			if (storedParts.Length == 1)
			{
				if (!storedParts[0].Equals(source))
				{
					campaignPart = storedParts[0];
				}
				else
				{
					sourcePart = storedParts[0];
				}
			}
			else if (storedParts.Length == 2)
			{
				sourcePart = storedParts[0];
				campaignPart = storedParts[1];
			}
			// A non-empty source or campaign from this run replaces the stored one; an empty one
			// leaves the stored value in place.
			if (!string.IsNullOrEmpty(source))
			{
				sourcePart = source;
			}
			if (!string.IsNullOrEmpty(campaignFromFile))
			{
				campaignPart = campaignFromFile;
			}

			string combined = string.Join(StringDecoder.GetString(1141613708), new string[] { sourcePart, campaignPart });
			Ixledor.Library.Registry.WriteString(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613732), combined);

			string first;
			string second;
			// Validation runs only when licence info is available, but both statuses are written
			// either way.
			if (ProductInfoProvider.TryGetLicenseInfo(out first, out second))
			{
				LicenseValidator.GetInstance().Validate(second, first);
				OfflineLicenseValidator.GetInstance().Validate(second, first);
			}

			// The runtime id in the value name gives each environment its own status entry.
			Ixledor.Library.Registry.WriteDword(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613700) + RuntimeEnvironment.GetCurrent().GetId(), LicenseValidator.GetInstance().GetStatus());
			Ixledor.Library.Registry.WriteDword(RegistryHive.LocalMachine, keyPath, StringDecoder.GetString(1141613949) + RuntimeEnvironment.GetCurrent().GetId(), OfflineLicenseValidator.GetInstance().GetStatus());
		}
		else if (command == StringDecoder.GetString(1141613594))
		{
			// Relaunches this same executable with the remaining arguments and no console window.
			Process.Start(new ProcessStartInfo
			{
				FileName = Assembly.GetExecutingAssembly().Location,
				Arguments = string.Join(StringDecoder.GetString(1141613930), args, 1, args.Length - 1),
				CreateNoWindow = true,
				UseShellExecute = false
			});
		}
		else if (command == StringDecoder.GetString(1141613591))
		{
			// Reports need at least four arguments. args[1] selects the reporter and decides
			// whether the report counts as installer or application.
			if (args.Length < 4)
			{
				return;
			}
			// For the arguments "cmd", "a", "b", "c" the navigation path is "a/b/c".
			StringBuilder path = new StringBuilder();
			for (int i = 1; i < args.Length; i++)
			{
				path.Append(args[i]);
				if (i != args.Length - 1)
				{
					path.Append('/');
				}
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportNavigation(path.ToString(), reportSource);
		}
		else if (command == StringDecoder.GetString(1141613572))
		{
			if (args.Length < 4)
			{
				return;
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			// Only args[1] to args[3] are sent; any further arguments are ignored.
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportEvent(args[1], args[2], args[3], reportSource);
		}
		else if (command == StringDecoder.GetString(1141613808))
		{
			if (args.Length < 4)
			{
				return;
			}
			Ixledor.Analytics.Reporter.ReportSource reportSource;
			if (args[1] == StringDecoder.GetString(1141613922) || args[1] == StringDecoder.GetString(1141613906))
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.INSTALLER;
			}
			else
			{
				reportSource = Ixledor.Analytics.Reporter.ReportSource.APPLICATION;
			}
			Ixledor.Analytics.Reporter.GetDefaultReporter(args[1]).ReportVariable(args[1], args[2], args[3], reportSource);
		}
	}

	internal static void Main(string[] args)
	{
		Run(args);
	}
}
