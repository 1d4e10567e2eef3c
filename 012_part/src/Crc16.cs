using System.Text;

internal sealed class Crc16 {
    private ASCIIEncoding encoding;
    private readonly ushort[] table = new ushort[256];

    /// <summary>
    /// Builds the table for the reflected polynomial 0xA001, one entry per byte value.
    /// </summary>
    public Crc16() {
        for (ushort index = 0; index < table.Length; index++) {
            ushort value = 0;
            ushort temp = index;
            for (byte bit = 0; bit < 8; bit++) {
                if (((value ^ temp) & 1) != 0)
                    value = (ushort)(value >> 1 ^ 0xA001);
                else
                    value >>= 1;
                temp >>= 1;
            }
            table[index] = value;
        }
    }

    /// <summary>
    /// Starts at 0 with no final XOR, so empty input returns 0.
    /// </summary>
    public int ComputeChecksum(byte[] bytes) {
        ushort crc = 0;
        for (int i = 0; i < bytes.Length; i++) {
            byte index = (byte)(crc ^ bytes[i]);
            crc = (ushort)(crc >> 8 ^ table[index]);
        }
        return crc;
    }

    public byte[] ComputeChecksumBytes(byte[] bytes) {
        ushort crc = (ushort)ComputeChecksum(bytes);
        // High byte comes first, so 0xBB3D gives {0xBB, 0x3D}.
        return new byte[] { (byte)(crc >> 8), (byte)(crc & 0xFF) };
    }

    public int ComputeChecksumText(string text) {
        // Non-ASCII characters become '?' before the checksum is taken.
        encoding = new ASCIIEncoding();
        byte[] bytes = encoding.GetBytes(text);
        return ComputeChecksum(bytes);
    }
}
