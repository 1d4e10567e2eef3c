/// <summary>
/// Facts about this build of the application, as the callers name them (dhi the instance, dhg
/// whether the build is a pre-release, dhh the application's folder name, dhm its version). The
/// product's web hosts are not in the sources: they are named after the product.
/// </summary>
internal sealed class AppInfoProvider
{
    private static readonly AppInfoProvider instance = new AppInfoProvider();

    public static AppInfoProvider dhi()
    {
        return instance;
    }

    public static AppInfoProvider GetInstance() => instance;
    public static AppInfoProvider GetAppInfo() => instance;
    public static AppInfoProvider GetInfo() => instance;

    public string GetAppName() => dhh();
    public string Version => dhm();
    public string ProductName => BuildInfo.ProductName;
    public string SiteHost => BuildInfo.ProductName;
    public string akq => SiteHost;
    public string akh => ProductName;
    public string HostName => SiteHost;
    public string NewsHost => SiteHost;
    public string defaultDomain => SiteHost;
    public string PathPrefix => ProductName;
    public string supportPath => ProductName;

    /// <summary>Whether this build rolls over to an alternate theme; none does.</summary>
    public bool IsAlternateRollover() => false;

    public bool dhg()
    {
        return BuildInfo.IsPrerelease;
    }

    public string dhh()
    {
        return BuildInfo.CacheFolder;
    }

    public string dhm()
    {
        return BuildInfo.BuildYear + "." + BuildInfo.BuildMonth + "." + BuildInfo.BuildDay + "." + BuildInfo.BuildNumber;
    }
}
