/// <summary>
/// Abstract source whose subclasses yield bytes one at a time through NextByte.
/// </summary>
internal abstract class MetadataEntry
{
	public abstract byte NextByte();

	protected MetadataEntry()
	{
	}
}
