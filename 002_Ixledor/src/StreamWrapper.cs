/*
 * Stream that forwards each member it overrides to the wrapped stream without changing it. The
 * class is not sealed, so a derived class can override individual calls and keep the pass-through
 * behaviour for the rest.
 */
using System.IO;

internal class StreamWrapper : Stream
{
	private readonly Stream inner;

	public StreamWrapper(Stream A_0)
	{
		this.inner = A_0;
	}

	public override bool CanRead
	{
		get
		{
			return this.inner.CanRead;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return this.inner.CanSeek;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return this.inner.CanWrite;
		}
	}

	public override long Length
	{
		get
		{
			return this.inner.Length;
		}
	}

	public override long Position
	{
		get
		{
			return this.inner.Position;
		}
		set
		{
			this.inner.Position = value;
		}
	}

	/// <summary>
	/// Closes the inner stream directly, so disposing the wrapper through Stream.Dispose also
	/// closes the stream it wraps.
	/// </summary>
	public override void Close()
	{
		this.inner.Close();
	}

	public override void Flush()
	{
		this.inner.Flush();
	}

	/// <summary>
	/// Returns whatever count the inner stream returns, which may be fewer bytes than A_2.
	/// </summary>
	public override int Read(byte[] A_0, int A_1, int A_2)
	{
		return this.inner.Read(A_0, A_1, A_2);
	}

	public override int ReadByte()
	{
		return this.inner.ReadByte();
	}

	public override long Seek(long A_0, SeekOrigin A_1)
	{
		return this.inner.Seek(A_0, A_1);
	}

	public override void SetLength(long A_0)
	{
		this.inner.SetLength(A_0);
	}

	public override void Write(byte[] A_0, int A_1, int A_2)
	{
		this.inner.Write(A_0, A_1, A_2);
	}

	public override void WriteByte(byte A_0)
	{
		this.inner.WriteByte(A_0);
	}
}
