/*
 * Joins several byte arrays into one buffer, and NextBytes then hands that buffer out in order,
 * continuing from where the last call stopped.
 */
using System;
using System.IO;

internal sealed class ConcatenatedRandom : ContextInfo
{
	private readonly byte[] data;

	private int offset;

	private ConcatenatedRandom(byte[] A_0)
	{
		this.data = A_0;
	}

	public static ConcatenatedRandom Concatenate(byte[][] arrays)
	{
		MemoryStream memoryStream = new MemoryStream();
		for (int i = 0; i != arrays.Length; i++)
		{
			try
			{
				byte[] array = arrays[i];
				memoryStream.Write(array, 0, array.Length);
			}
			catch (IOException)
			{
				throw new ArgumentException(StringLookup.Get(1249678582));
			}
		}
		return new ConcatenatedRandom(memoryStream.ToArray());
	}

	public override void NextBytes(byte[] bytes)
	{
		// Copies the next bytes.Length bytes and advances offset; asking for more than remain
		// makes Array.Copy throw ArgumentException.
		Array.Copy(this.data, this.offset, bytes, 0, bytes.Length);
		this.offset += bytes.Length;
	}
}
