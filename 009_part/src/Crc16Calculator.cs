/// <summary>
/// CRC-16 with reflected polynomial 0xA001, initial value 0 and no final XOR.
/// </summary>
internal sealed class Crc16Calculator
{
	private System.Text.ASCIIEncoding encoding;

	private readonly ushort[] table = new ushort[256];

	public Crc16Calculator()
	{
		for (ushort i = 0; i < table.Length; i++)
		{
			ushort crc = 0;
			ushort value = i;
			for (byte j = 0; j < 8; j++)
			{
				if (((crc ^ value) & 1) != 0)
				{
					crc = (ushort)(crc >> 1 ^ 40961);
				}
				else
				{
					crc >>= 1;
				}
				value >>= 1;
			}
			table[i] = crc;
		}
	}

	public int ComputeCrc16(byte[] data)
	{
		ushort num = 0;
		for (int i = 0; i < data.Length; i++)
		{
			byte b = (byte)(num ^ data[i]);
			num = (ushort)(num >> 8 ^ table[b]);
		}
		// Empty input returns 0.
		return num;
	}

	public byte[] ComputeCrcBytes(byte[] data)
	{
		ushort num = (ushort)ComputeCrc16(data);
		// High byte first, e.g. 0x1234 gives { 0x12, 0x34 }.
		return new byte[]
		{
			(byte)(num >> 8),
			(byte)(num & 0xff)
		};
	}

	public int ComputeCrc16Text(string text)
	{
		// ASCII encoding turns characters outside ASCII into '?' before the checksum.
		encoding = new System.Text.ASCIIEncoding();
		byte[] bytes = encoding.GetBytes(text);
		return ComputeCrc16(bytes);
	}
}
