/// <summary>
/// ComparableNode whose hash value and ToString both come from the name returned by GetName.
/// </summary>
internal abstract class NamedObjectBase : ComparableNode, INamed
{
	public abstract string GetName();

	protected NamedObjectBase()
	{
	}

	protected override int GetHashValue()
	{
		return this.GetName().GetHashCode();
	}

	public override string ToString()
	{
		return this.GetName();
	}
}
