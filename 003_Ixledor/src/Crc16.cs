/*
 * Computes a table-driven CRC-16 using the reflected polynomial 0xA001 with a zero start value,
 * which matches the CRC-16/ARC parameters. The constructor fills the 256-entry table once,
 * ComputeCrc folds one table lookup per input byte, and the other two methods wrap it for
 * big-endian byte output or ASCII text.
 */
using System.Text;

internal sealed class Crc16
{
    private ASCIIEncoding encoding;
    private readonly ushort[] table = new ushort[256];

    public Crc16()
    {
        for (ushort i = 0; i < table.Length; i++)
        {
            ushort value = 0;
            ushort temp = i;
            for (byte bit = 0; bit < 8; bit++)
            {
                // Tests the low bit of the running value against the next data bit and applies the
                // polynomial when they differ.
                if (((value ^ temp) & 1) != 0)
                {
                    value = (ushort)(value >> 1 ^ 0xA001);
                }
                else
                {
                    value >>= 1;
                }
                temp >>= 1;
            }
            table[i] = value;
        }
    }

    public int ComputeCrc(byte[] bytes)
    {
        ushort crc = 0;
        for (int i = 0; i < bytes.Length; i++)
        {
            // The index is the low byte of the CRC XOR-ed with the data byte; the CRC is then
            // shifted down one byte and mixed with that table entry.
            byte index = (byte)(crc ^ bytes[i]);
            crc = (ushort)(crc >> 8 ^ table[index]);
        }
        return crc;
    }

    public byte[] ComputeCrcBytes(byte[] bytes)
    {
        ushort crc = (ushort)ComputeCrc(bytes);
        // High byte first, so 0xBB3D becomes { 0xBB, 0x3D }.
        return new byte[] { (byte)(crc >> 8), (byte)(crc & 255) };
    }

    public int ComputeCrcOfString(string text)
    {
        encoding = new ASCIIEncoding();
        // The ASCII encoding cannot represent non-ASCII chars and substitutes a replacement byte
        // for them, so those chars all contribute the same byte.
        byte[] bytes = encoding.GetBytes(text);
        return ComputeCrc(bytes);
    }
}
