/// <summary>
/// Pairs an integer priority with an ItemMatcher delegate that tests an AggregationContext.
/// </summary>
internal sealed class FilterEntry {
    public int Priority;

    public ItemMatcher Filter;

    public FilterEntry(int priority, ItemMatcher filter) {
        Priority = priority;
        Filter = filter;
    }

    public delegate bool ItemMatcher(AggregationContext context);
}
