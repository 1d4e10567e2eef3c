/// <summary>
/// Pairs an Order number with a callback that accepts or rejects a ProductBase.
/// </summary>
internal sealed class PrioritizedFilter
{
	public int Order;

	public PrioritizedFilter.FilterCallback Filter;

	public PrioritizedFilter(int A_0, PrioritizedFilter.FilterCallback A_1)
	{
		this.Order = A_0;
		this.Filter = A_1;
	}

	public delegate bool FilterCallback(ProductBase A_0);
}
