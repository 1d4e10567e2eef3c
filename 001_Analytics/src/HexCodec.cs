/*
 * Converts between bytes and two-symbol text through a pair of static tables. EncodeHex writes two
 * table entries per byte, high nibble first. DecodeHex reverses this, skipping whitespace anywhere
 * between symbols.
 */
using System.IO;

internal sealed class HexCodec : IStreamWriter
{
	internal static readonly byte[] decodeTable;

	private static readonly byte[] encodeTable;

	static HexCodec()
	{
		// Indexed by character code. Any code not set below stays 0, so it decodes as nibble 0
		// rather than being rejected.
		decodeTable = new byte[128];
		encodeTable = new byte[]
		{
			48,
			49,
			50,
			51,
			52,
			53,
			54,
			55,
			56,
			57,
			97,
			98,
			99,
			100,
			101,
			102
		};
		for (int i = 0; i < encodeTable.Length; i++)
		{
			decodeTable[(int)encodeTable[i]] = (byte)i;
		}
		// Codes 65 to 70 are given the same nibble values as codes 97 to 102, so either set
		// decodes.
		decodeTable[65] = decodeTable[97];
		decodeTable[66] = decodeTable[98];
		decodeTable[67] = decodeTable[99];
		decodeTable[68] = decodeTable[100];
		decodeTable[69] = decodeTable[101];
		decodeTable[70] = decodeTable[102];
	}

	public int DecodeHex(string data, Stream output)
	{
		int written = 0;
		int end = data.Length;
		// Trailing whitespace is trimmed first, so the loop stops after the last symbol pair and
		// does not try to read past the end.
		while (end > 0 && IsWhitespace(data[end - 1]))
		{
			end--;
		}
		int index = 0;
		while (index < end)
		{
			while (index < end && IsWhitespace(data[index]))
			{
				index++;
			}
			byte high = decodeTable[(int)data[index++]];
			while (index < end && IsWhitespace(data[index]))
			{
				index++;
			}
			byte low = decodeTable[(int)data[index++]];
			// For example, nibbles 3 and 10 give byte 0x3A.
			output.WriteByte((byte)(high << 4 | low));
			written++;
		}
		return written;
	}

	public int EncodeHex(byte[] data, int offset, int length, Stream output)
	{
		for (int i = offset; i < offset + length; i++)
		{
			int current = (int)data[i];
			output.WriteByte(encodeTable[current >> 4]);
			output.WriteByte(encodeTable[current & 15]);
		}
		// The count is two output bytes per input byte and does not depend on what the stream
		// accepted.
		return length * 2;
	}

	private bool IsWhitespace(char c)
	{
		return c == '\n' || c == '\r' || c == '\t' || c == ' ';
	}
}
