using System;
using System.IO;

/// <summary>
/// Masks each byte against its offset in the base stream, so reading back what was written at the
/// same positions restores it.
/// </summary>
internal sealed class XorStream : Stream
{
	private readonly int mask;

	private Stream baseStream;

	public XorStream(Stream stream, int unmaskValue)
	{
		SetBaseStream(stream);
		mask = unmaskValue;
	}

	public Stream GetBaseStream()
	{
		return baseStream;
	}

	private void SetBaseStream(Stream obj)
	{
		baseStream = obj;
	}

	public override bool CanRead
	{
		get
		{
			return GetBaseStream().CanRead;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return GetBaseStream().CanSeek;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return GetBaseStream().CanWrite;
		}
	}

	public override void Flush()
	{
		GetBaseStream().Flush();
	}

	public override long Length
	{
		get
		{
			return GetBaseStream().Length;
		}
	}

	public override long Position
	{
		get
		{
			return GetBaseStream().Position;
		}
		set
		{
			GetBaseStream().Position = value;
		}
	}

	private byte ApplyMask(byte value, long pos)
	{
		// Only the low byte of mask OR position is used, so the mask varies with offset.
		byte b = (byte)((long)mask | pos);
		return (byte)(value ^ b);
	}

	public override void Write(byte[] array, int offSet, int count)
	{
		// Masks a copy, so the caller's array stays unchanged.
		byte[] array2 = new byte[count];
		Buffer.BlockCopy(array, offSet, array2, 0, count);
		// The base stream must report Position both when writing and when reading.
		long position = Position;
		for (int i = 0; i < count; i++)
		{
			array2[i] = ApplyMask(array2[i], position + i);
		}
		GetBaseStream().Write(array2, 0, count);
	}

	public override int Read(byte[] array, int offSet, int count)
	{
		long position = Position;
		byte[] array2 = new byte[count];
		int num = GetBaseStream().Read(array2, 0, count);
		for (int i = 0; i < num; i++)
		{
			// Only the bytes actually read are unmasked, starting at offSet in the caller's array.
			array[i + offSet] = ApplyMask(array2[i], position + i);
		}
		return num;
	}

	public override long Seek(long pos, SeekOrigin origin)
	{
		return GetBaseStream().Seek(pos, origin);
	}

	public override void SetLength(long length)
	{
		GetBaseStream().SetLength(length);
	}
}
