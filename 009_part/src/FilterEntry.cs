/// <summary>
/// Pairs a priority with a predicate over items.
/// </summary>
internal sealed class FilterEntry
{
	public int Priority;

	public FilterEntry.FilterPredicate Filter;

	public FilterEntry(int id, FilterEntry.FilterPredicate attempt)
	{
		Priority = id;
		Filter = attempt;
	}

	public delegate bool FilterPredicate(ItemBase item);
}
