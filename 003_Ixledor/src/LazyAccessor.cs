/// <summary>
/// Builds the LicenseEnvelope through CreateValue on first use and returns the cached one after; a
/// null result is rebuilt next call.
/// </summary>
internal abstract class LazyAccessor
{
	private LicenseEnvelope value;

	protected LazyAccessor()
	{
	}

	protected abstract LicenseEnvelope CreateValue();

	public LicenseEnvelope GetOrCreate()
	{
		if (value == null)
		{
			value = CreateValue();
		}
		return value;
	}
}
