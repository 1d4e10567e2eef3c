using System.Diagnostics;

/// <summary>
/// Writes data through a block stream, mixing in a running block counter.
/// </summary>
internal sealed class CounterModeWriter : IByteWriter
{
    // Private Data Members
    // --------------------------------------------------------------------
    /// <summary>
    /// Underlying block stream.
    /// </summary>
    readonly IByteStream hashFn;
    /// <summary>
    /// Buffer holding the current block.
    /// </summary>
    readonly byte[] blockOff;
    /// <summary>
    /// Running block counter.
    /// </summary>
    long blockCount;

    // Constructors
    // --------------------------------------------------------------------
    /// <summary>
    /// Create a new stream.
    /// </summary>
    public CounterModeWriter(IByteStream hashFn)
    {
        this.hashFn = hashFn;
        blockOff = new byte[hashFn.ReadByte()];
        blockCount = 1;
    }

    /// <summary>
    /// Writes a sequence of bytes straight to the underlying stream.
    /// </summary>
    public void Write(byte[] data)
    {
        lock (this)
            WriteBytes(data);
    }

    /// <summary>
    /// Writes each byte of a 64-bit integer to the stream.
    /// </summary>
    public void WriteLong(long x)
    {
        lock (this)
        {
            for (int i = 0; i != 8; ++i)
            {
                hashFn.WriteByte((byte)x);
                x >>= 8;
            }
        }
    }

    /// <summary>
    /// Fills the whole array from the stream.
    /// </summary>
    public void WriteBlock(byte[] src)
    {
        Write(src, 0, src.Length);
    }

    /// <summary>
    /// Fills a range of the array from the stream.
    /// </summary>
    public void Write(byte[] src, int start, int count)
    {
        lock (this)
        {
            int off = 0;
            ReadBlock(blockOff);
            for (int end = start + count, i = start; i < end; ++i)
            {
                if (off == blockOff.Length)
                {
                    WriteCounter(blockCount++);
                    WriteBytes(blockOff);
                    ReadBlock(blockOff);
                    off = 0;
                }
                src[i] = blockOff[off++];
            }
            WriteCounter(blockCount++);
            WriteBytes(blockOff);
        }
    }

    // Private Helper Methods
    // --------------------------------------------------------------------
    /// <summary>
    /// Reads an entire block of raw data.
    /// </summary>
    void ReadBlock(byte[] block)
    {
        hashFn.Read(block, 0);
    }

    /// <summary>
    /// Writes a 64-bit integer to the stream.
    /// </summary>
    void WriteCounter(long x)
    {
        for (int i = 0; i != 8; ++i)
        {
            hashFn.WriteByte((byte)x);
            x >>= 8;
        }
    }

    /// <summary>
    /// Writes an entire block of raw data.
    /// </summary>
    void WriteBytes(byte[] block)
    {
        hashFn.Write(block, 0, block.Length);
    }
}

/// <summary>
/// Trace output that only exists in debug builds.
/// </summary>
internal sealed class DebugTrace
{
    [Conditional("DEBUG")]
    public static void Trace(string text)
    {
    }
}
