internal sealed class ByteConverter
{
	public ByteConverter()
	{
	}

	/// <summary>
	/// Uses the unsigned byte form of the value rather than ToByteArray.
	/// </summary>
	public static byte[] ToByteArray(Context value)
	{
		return value.ToByteArrayUnsigned();
	}
}
