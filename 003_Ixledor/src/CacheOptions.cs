/// <summary>
/// Cache settings; all flags default to false and Path to null.
/// </summary>
internal sealed class CacheOptions
{
	public string Path;

	public bool ReadOnly;

	public bool Compressed;

	public bool Encrypted;
}
