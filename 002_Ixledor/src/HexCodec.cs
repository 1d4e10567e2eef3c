using System.IO;
using System.Text;

/// <summary>
/// Hex codec for ASCII text: it encodes to lowercase and decodes either case.
/// </summary>
internal sealed class HexCodec : IEncoder
{
	internal static readonly byte[] HexDecodeTable;
	private static readonly byte[] EncodingTable;

	static HexCodec()
	{
		// Covers ASCII only. A char of 128 or above throws IndexOutOfRangeException when it is
		// looked up.
		HexDecodeTable = new byte[128];
		EncodingTable = Encoding.ASCII.GetBytes("0123456789abcdef");
		for (int i = 0; i < EncodingTable.Length; i++)
		{
			HexDecodeTable[EncodingTable[i]] = (byte)i;
		}
		for (char upper = 'A'; upper <= 'F'; upper++)
		{
			// Copies each lowercase entry to its uppercase letter, so 'A' and 'a' both decode to
			// 10.
			HexDecodeTable[upper] = HexDecodeTable[upper + ('a' - 'A')];
		}
	}

	public HexCodec()
	{
	}

	public int Decode(string data, Stream output)
	{
		int written = 0;
		int end = data.Length;
		// Trailing whitespace is trimmed first, so the skip loops below stop at the last hex
		// digit.
		while (end > 0 && IsIgnored(data[end - 1]))
		{
			end--;
		}

		int i = 0;
		while (i < end)
		{
			while (i < end && IsIgnored(data[i]))
			{
				i++;
			}
			byte high = HexDecodeTable[data[i++]];

			while (i < end && IsIgnored(data[i]))
			{
				i++;
			}
			byte low = HexDecodeTable[data[i++]];

			// The high nibble comes first. For example, "0A ff" writes 0x0A and 0xFF and returns
			// 2.
			output.WriteByte((byte)(high << 4 | low));
			written++;
		}
		return written;
	}

	public int Encode(byte[] data, int offset, int length, Stream output)
	{
		for (int i = offset; i < offset + length; i++)
		{
			int value = data[i];
			output.WriteByte(EncodingTable[value >> 4]);
			output.WriteByte(EncodingTable[value & 0x0F]);
		}
		// Each byte becomes two chars, so 0x3C becomes '3' then 'c', and the return value is
		// length times 2.
		return length * 2;
	}

	private bool IsIgnored(char c)
	{
		return c == '\n' || c == '\r' || c == '\t' || c == ' ';
	}
}
