using System.IO;

/// <summary>
/// Adds nothing to PacketWriter; it only passes the stream to the base constructor.
/// </summary>
internal sealed class StreamPacketReader : PacketWriter
{
	public StreamPacketReader(Stream stream)
		: base(stream)
	{
	}
}
