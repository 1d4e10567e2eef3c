/// <summary>
/// Feeds input to a subclass one 4-byte word at a time through ProcessWord, and counts every byte
/// written. Partial words collect in wordBuffer. Finish pads the data and reports its length so the
/// subclass can complete its state, after which ReadBytes or ReadByte yield the result. Reset
/// clears only this base state.
/// </summary>
internal abstract class BlockDigest : IBufferWriter
{
    private long byteCount;
    private int bufferOffset;
    private readonly byte[] wordBuffer = new byte[4];

    protected BlockDigest()
    {
    }

    public abstract int ReadBytes(byte[] output, int offset);
    public abstract int ReadByte();
    internal abstract void ProcessFinal();
    internal abstract void ProcessLength(long bitLength);
    internal abstract void ProcessWord(byte[] block, int offset);

    public void WriteBytes(byte[] input, int offset, int length)
    {
        // First top up a partly filled word, so that the whole words taken below start on a word
        // boundary.
        while ((this.bufferOffset != 0) && (length > 0))
        {
            this.WriteByte(input[offset]);
            offset++;
            length--;
        }
        // The test is strictly greater, so a tail of exactly 4 bytes goes through WriteByte; 10
        // bytes with an empty buffer give two direct words and two buffered bytes.
        while (length > this.wordBuffer.Length)
        {
            this.ProcessWord(input, offset);
            offset += this.wordBuffer.Length;
            length -= this.wordBuffer.Length;
            this.byteCount += (long) this.wordBuffer.Length;
        }
        while (length > 0)
        {
            this.WriteByte(input[offset]);
            offset++;
            length--;
        }
    }

    public void WriteByte(byte input)
    {
        this.wordBuffer[this.bufferOffset++] = input;
        if (this.bufferOffset == this.wordBuffer.Length)
        {
            this.ProcessWord(this.wordBuffer, 0);
            this.bufferOffset = 0;
        }
        this.byteCount += 1L;
    }

    public void Finish()
    {
        // The bit count is taken before padding, because the padding writes below also increment
        // byteCount.
        long num = this.byteCount << 3;
        this.WriteByte(0x80);
        // Zero-fill until the word completes: after 5 bytes, the 0x80 is byte 6 and two zeros
        // follow.
        while (this.bufferOffset != 0)
        {
            this.WriteByte(0);
        }
        this.ProcessLength(num);
        this.ProcessFinal();
    }

    public virtual void Reset()
    {
        this.byteCount = 0L;
        this.bufferOffset = 0;
        for (int i = 0; i < this.wordBuffer.Length; i++)
        {
            this.wordBuffer[i] = 0;
        }
    }
}
