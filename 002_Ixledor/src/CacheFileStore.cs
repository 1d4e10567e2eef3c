using Ixledor.Library;

internal sealed class CacheFileStore : ProductBase
{
	public CacheFileStore() : base(AppInfoProvider.Instance().GetCaBundleUrl(), Directories.Cache(BuildInfo.CacheFolder) + StringLookup.Get(1249652382))
	{
	}
}
