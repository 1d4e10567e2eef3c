/*
 * Builds a ProductBase from the app info value and a path made from the cache folder plus a lookup
 * string.
 */
using Ixledor.Library;

internal sealed class CacheFileStore : ProductBase
{
	public CacheFileStore() : base(AppInfoProvider.dhi().dhg(), Directories.Cache(BuildInfo.CacheFolder) + StringLookup.Get(1249652382))
	{
	}
}
