/// <summary>
/// Abstract base whose subclasses report their NodeKind through GetKind.
/// </summary>
internal abstract class EntryKind
{
	public EntryKind()
	{
	}

	public abstract NodeKind GetKind();
}
