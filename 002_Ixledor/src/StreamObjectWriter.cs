/*
 * An ObjectWriter that adds nothing but a constructor passing the stream to the base class.
 */
using System.IO;

internal sealed class StreamObjectWriter : ObjectWriter
{
    public StreamObjectWriter(Stream stream)
        : base(stream)
    {
    }
}
