/*
 * Helpers for fixed-width encoding of big numbers: GetByteLength turns a bound's Order into a byte
 * count, and PadToLength fits a number's unsigned bytes to that count.
 */
using System;

sealed class BlockOps
{
	public BlockOps()
	{
	}
	public static int GetByteLength(Bound bound)
	{
		// Rounds up to whole bytes: an Order of 191 gives (191 + 7) / 8 = 24, and 192 also gives
		// 24.
		return(bound.Order() + 7) / 8;
	}
	public static byte[] PadToLength(BigNumber number,int length)
	{
		byte[] bytes = number.ToUnsignedBytes();
		if(bytes.Length > length)
		{
			throw new ArgumentException(StringTable.Get(2140622437),StringTable.Get(2140622391));
		}
		// Zeros go at the front, so the value is unchanged; a number already at the length comes
		// back as the array ToUnsignedBytes returned.
		if(length > bytes.Length)
		{
			byte[] padded = new byte[length];
			Array.Copy(bytes,0,padded,padded.Length - bytes.Length,bytes.Length);
			return padded;
		}
		return bytes;
	}
}
