/// <summary>
/// Source that hands out an IValueProvider through one method.
/// </summary>
internal interface IProviderSource
{
	IValueProvider GetProvider();
}
