/// <summary>
/// Field layout only; the constructor sets nothing, so every field starts null or zero.
/// </summary>
internal sealed class PacketBuffer
{
	private PacketEntry[] entries;
	private int entryCount;
	private string label;
	private PacketBlock[] blocks;
	private byte flags;
	private int position;

	public PacketBuffer()
	{
	}
}
