/*
 * Wraps a non-null byte array as a Handle whose equality and hash follow the array contents.
 * Equality accepts any IByteContent and compares through GetBytes, so a subclass that overrides
 * GetBytes changes both equality and hashing.
 */
using System;
using System.Text;

internal abstract class BinaryValue : Handle, IBinaryContent, IHandleSource
{
	internal byte[] bytes;

	internal BinaryValue(byte[] data)
		: base()
	{
		if (data == null)
		{
			throw new System.ArgumentNullException(StringDecoder.GetString(1141616861));
		}
		bytes = data;
	}

	protected override bool EqualsCore(Handle other)
	{
		IByteContent content = other as IByteContent;
		if (content == null)
		{
			return false;
		}
		return ByteArrays.AreEqual(GetBytes(), content.GetBytes());
	}

	protected override int GetHashCodeCore()
	{
		byte[] data = GetBytes();
		int hash = 0;
		for (int i = 0; i != data.Length; i++)
		{
			// The shift is by bits, 0 to 3, not by bytes, so bytes {1, 1} hash to 1 ^ (1 << 1) =
			// 3, and the hash never uses more than the low 11 bits.
			hash ^= (data[i] & 255) << i % 4;
		}
		return hash;
	}

	public virtual byte[] GetBytes()
	{
		return bytes;
	}

	public override string ToString()
	{
		byte[] encoded = Hex.Encode(bytes);
		return StringDecoder.GetString(1141616840) + Encoding.ASCII.GetString(encoded, 0, encoded.Length);
	}
}
