/// <summary>
/// Converts between bytes and two-digit text using a 16-entry encoding table and a 128-entry decode
/// table built from it once in the static constructor. DecodeHex writes one byte per digit pair to
/// a stream and skips whitespace, while EncodeHex writes two digits per byte.
/// </summary>
internal sealed class HexCodec : ej
{
    internal static readonly byte[] DecodeTable;

    private static readonly byte[] encodingTable;

    static HexCodec()
    {
        DecodeTable = new byte[128];
        encodingTable = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 97, 98, 99, 100, 101, 102 };
        for (int i = 0; i < encodingTable.Length; i++)
        {
            DecodeTable[encodingTable[i]] = (byte)i;
        }
        // Codes 65 to 70 copy the values at 97 to 102, so either form of the last six digits
        // decodes the same.
        DecodeTable[65] = DecodeTable[97];
        DecodeTable[66] = DecodeTable[98];
        DecodeTable[67] = DecodeTable[99];
        DecodeTable[68] = DecodeTable[100];
        DecodeTable[69] = DecodeTable[101];
        DecodeTable[70] = DecodeTable[102];
    }

    /*
     * Decoding
     */
    public int DecodeHex(string str, System.IO.Stream argOutput)
    {
        int decLen = 0;
        int srcLen = str.Length;

        // Trailing whitespace is trimmed first, so once only whitespace is left, the end check
        // after skipping leading whitespace stops the loop.
        for (; srcLen > 0 && IsWhiteSpace(str[srcLen - 1]); srcLen--)
        {
        }

        int i = 0;
        while (true)
        {
            while (i < srcLen && IsWhiteSpace(str[i]))
            {
                i++;
            }
            if (i >= srcLen)
            {
                break;
            }

            byte b1 = DecodeTable[str[i++]];
            for (; i < srcLen && IsWhiteSpace(str[i]); i++)
            {
            }

            byte b2 = DecodeTable[str[i++]];
            // The first digit is the high nibble: decoded values 4 and 10 give (4 << 4) | 10 = 74.
            argOutput.WriteByte((byte)(((b1 << 4) | b2)));
            decLen += 1;
        }
        return decLen;
    }

    /*
   * Encoding
   */

    public int EncodeHex(byte[] bytes, int offset, int length, System.IO.Stream argOutStream)
    {
        for (int i = offset; i < (offset + length); i++)
        {
            int v = bytes[i];
            // High nibble first: byte 74 writes entry 4, then entry 10.
            argOutStream.WriteByte(encodingTable[(int)((uint)v >> 4)]);
            argOutStream.WriteByte(encodingTable[(int)(v & 0xF)]);
        }
        return length * 2;
    }

    private bool IsWhiteSpace(char argChar)
    {
        return (argChar == '\r' || argChar == '\n' || argChar == '\t' || argChar == ' ');
    }
}
