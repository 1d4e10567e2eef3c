internal sealed class StoredLicense
{
	private LazyAccessor provider;

	private string name;

	/// <summary>
	/// Only the field is readonly; callers can still change the array contents.
	/// </summary>
	public readonly byte[] KeyBytes;

	/// <summary>
	/// Parses keyText as a number and keeps its unsigned bytes.
	/// </summary>
	private StoredLicense(LazyAccessor provider, string name, string keyText)
	{
		KeyBytes = ByteConverter.ToByteArray(new Context(keyText));
		SetProvider(provider);
		SetName(name);
	}

	public LazyAccessor GetProvider()
	{
		return provider;
	}

	private void SetProvider(LazyAccessor value)
	{
		provider = value;
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}

	/// <summary>
	/// Each factory pairs one provider type with a fixed name and key text.
	/// </summary>
	public static StoredLicense CreateDefault()
	{
		return new StoredLicense(new DefaultProvider(), StringDecoder.Decode(1035196120), StringDecoder.Decode(1035196209));
	}

	public static StoredLicense CreateAlternate()
	{
		return new StoredLicense(new AlternateProvider(), StringDecoder.Decode(1035196281), StringDecoder.Decode(1035196247));
	}

	internal sealed class DefaultProvider : LazyAccessor
	{
	}

	internal sealed class AlternateProvider : LazyAccessor
	{
	}
}
