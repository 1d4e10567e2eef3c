internal static class ByteMasks
{
	/// <summary>
	/// Keeps only the top byte. For example, 0x12345678 becomes 0x12000000, and the sign bit
	/// survives.
	/// </summary>
	public static int MaskTopByte(int value) {
		return value & ~0xFFFFFF;
	}
}
