using System;

internal sealed class CodecHelpers
{
	public CodecHelpers()
	{
	}

	public static int GetByteCount(Element element)
	{
		// Rounds bits up to whole bytes, so an order of 191 gives 24 and 239 gives 30.
		return (element.Order() + 7) / 8;
	}

	public static byte[] ToFixedLengthBytes(BigNumber value, int length)
	{
		byte[] bytes = value.ToByteArrayUnsigned();
		if (bytes.Length > length)
		{
			throw new ArgumentException(StringDecryptor.Decrypt(-671030952), StringDecryptor.Decrypt(-671030866));
		}
		// Shorter values are padded with leading zero bytes: 2 bytes at length 4 get two zeros in
		// front. An exact fit returns the array unchanged.
		if (length > bytes.Length)
		{
			byte[] padded = new byte[length];
			Array.Copy(bytes, 0, padded, padded.Length - bytes.Length, bytes.Length);
			return padded;
		}
		return bytes;
	}
}
