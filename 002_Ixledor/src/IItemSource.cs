/// <summary>
/// Exposes one method that returns a ComparableNode item.
/// </summary>
internal interface IItemSource
{
	ComparableNode GetItem();
}
