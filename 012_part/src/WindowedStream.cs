/*
 * Wraps a stream and XORs each byte with a mask built from the key and the byte's absolute
 * position, on both reads and writes, so reading back at the same offset restores the original
 * data. All other members pass straight through to the inner stream, whose Position must be
 * readable.
 */
using System;
using System.IO;

internal sealed class WindowedStream : Stream
{
    private readonly int key;
    private Stream inner;

    public WindowedStream(Stream stream, int key)
    {
        this.SetInnerStream(stream);
        this.key = key;
    }

    public Stream GetInnerStream()
    {
        return this.inner;
    }

    private void SetInnerStream(Stream stream)
    {
        this.inner = stream;
    }

    public override bool CanRead
    {
        get
        {
            return this.GetInnerStream().CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.GetInnerStream().CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.GetInnerStream().CanWrite;
        }
    }

    public override void Flush()
    {
        this.GetInnerStream().Flush();
    }

    public override long Length
    {
        get
        {
            return this.GetInnerStream().Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.GetInnerStream().Position;
        }
        set
        {
            this.GetInnerStream().Position = value;
        }
    }

    private byte Transform(byte value, long position)
    {
        // Only the low byte of the key, the constant and the position reaches the mask, so
        // positions 1 and 257 use the same mask.
        byte num = (byte) (this.key ^ -559030707 ^ ((byte) ((int) position)));
        return (byte) (value ^ num);
    }

    public override void Write(byte[] source, int offset, int count)
    {
        // Copies into a new buffer, so the caller's array is left unchanged.
        byte[] buffer = new byte[count];
        Buffer.BlockCopy(source, offset, buffer, 0, count);
        // Position is read before writing, since the inner write advances it.
        long position = this.Position;
        for (int i = 0; i < count; i++)
        {
            buffer[i] = this.Transform(buffer[i], position + i);
        }
        this.GetInnerStream().Write(buffer, 0, count);
    }

    public override int Read(byte[] destination, int offset, int count)
    {
        long position = this.Position;
        byte[] buffer = new byte[count];
        int num2 = this.GetInnerStream().Read(buffer, 0, count);
        // Only the bytes actually read are transformed, each one at its own offset from the
        // starting position.
        for (int i = 0; i < num2; i++)
        {
            destination[i + offset] = this.Transform(buffer[i], position + i);
        }
        return num2;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.GetInnerStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.GetInnerStream().SetLength(value);
    }
}
