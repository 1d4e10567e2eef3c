/*
 * Computes a 16-bit CRC over bytes or ASCII text. The constructor fills a 256-entry lookup table
 * once, so each checksum is a single pass with one table lookup per byte.
 */
using System.Text;

internal sealed class Crc16Calculator
{
    private ASCIIEncoding encoding;
    private readonly ushort[] table = new ushort[256];

    public Crc16Calculator()
    {
        for (ushort index = 0; index < table.Length; index++)
        {
            ushort value = 0;
            ushort current = index;
            for (byte bit = 0; bit < 8; bit++)
            {
                if (((value ^ current) & 1) != 0)
                {
                    // 40961 is 0xA001; shifting right and XORing it builds the table for
                    // least-significant-bit-first processing.
                    value = (ushort)((value >> 1) ^ 40961);
                }
                else
                {
                    value >>= 1;
                }
                current >>= 1;
            }
            table[index] = value;
        }
    }

    public int ComputeChecksum(byte[] data)
    {
        // The CRC starts at 0 and gets no final XOR, so an empty array yields 0.
        ushort crc = 0;
        for (int i = 0; i < data.Length; i++)
        {
            byte tableIndex = (byte)(crc ^ data[i]);
            crc = (ushort)((crc >> 8) ^ table[tableIndex]);
        }
        return crc;
    }

    public byte[] GetChecksumBytes(byte[] data)
    {
        ushort crc = (ushort)ComputeChecksum(data);
        // The high byte comes first: a CRC of 0x1234 becomes {0x12, 0x34}.
        return new byte[] { (byte)(crc >> 8), (byte)(crc & 255) };
    }

    public int ComputeChecksumOfText(string text)
    {
        // ASCIIEncoding turns any character above 127 into '?', so texts that differ only in such
        // characters share a checksum.
        encoding = new ASCIIEncoding();
        byte[] bytes = encoding.GetBytes(text);
        return ComputeChecksum(bytes);
    }
}
