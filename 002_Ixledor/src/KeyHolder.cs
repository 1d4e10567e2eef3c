using System;

internal class KeyHolder
{
	private readonly KeyMaterial key;
	private readonly int length;

	/// <summary>
	/// Requires a non-null key and a length of at least 1; neither can change afterwards.
	/// </summary>
	public KeyHolder(KeyMaterial key, int length)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringDecryptor.Decrypt(-671032151));
		}
		if (length < 1)
		{
			throw new ArgumentException(StringDecryptor.Decrypt(-671032154), StringDecryptor.Decrypt(-671032066));
		}
		this.key = key;
		this.length = length;
	}

	public KeyMaterial GetKey()
	{
		return key;
	}

	public int GetLength()
	{
		return length;
	}
}
