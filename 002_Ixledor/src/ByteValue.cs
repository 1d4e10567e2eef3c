using System;
using System.Text;

/// <summary>
/// Equality and hashing depend only on byte content, never on object identity.
/// </summary>
internal abstract class ByteValue : EncodableObject, IByteSource, IEncodable
{
	internal byte[] Data;

	internal ByteValue(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringDecryptor.Decrypt(-671087771));
		}
		// The caller's array is stored, not copied, so the caller's later changes show up here.
		Data = data;
	}

	protected override bool Equals(EncodableObject other)
	{
		// Any OctetSource with equal bytes is treated as equal, not just another ByteValue.
		OctetSource octets = other as OctetSource;
		if (octets == null)
		{
			return false;
		}
		return ArrayUtil.AreEqual(GetBytes(), octets.GetBytes());
	}

	protected override int GetHashCode()
	{
		byte[] bytes = GetBytes();
		int hash = 0;
		for (int i = 0; i != bytes.Length; i++)
		{
			// Each byte is shifted by 0 to 3 bits according to its index. For example, bytes {1,
			// 1} give 1 ^ 2 = 3.
			hash ^= (bytes[i] & 0xFF) << (i % 4);
		}
		return hash;
	}

	public virtual byte[] GetBytes()
	{
		return Data;
	}

	public override string ToString()
	{
		byte[] hex = HexUtil.Encode(Data);
		return StringDecryptor.Decrypt(-671087790) + Encoding.ASCII.GetString(hex, 0, hex.Length);
	}
}
