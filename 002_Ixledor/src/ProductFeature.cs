/// <summary>
/// Subclasses identify their feature with a single-byte code.
/// </summary>
internal abstract class ProductFeature
{
	public abstract byte GetFeatureCode();

	protected ProductFeature()
	{
	}
}
