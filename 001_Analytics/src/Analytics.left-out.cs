using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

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
