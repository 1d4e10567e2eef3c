/// <summary>
/// Wraps a byte array as a command whose Write passes Data, with 4, to BlockWriter.WriteBytes.
/// </summary>
internal sealed class ByteArrayEntry : BytesEntry
{
    /// <summary>Constructor.</summary>
    public ByteArrayEntry(byte[] bytes) : base(bytes) { }

    internal override void Write(BlockWriter builder)
    {
        builder.WriteBytes(4, Data);
    }
}
