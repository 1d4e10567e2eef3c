/// <summary>
/// Facts about this build of the application, as the callers name them (dhi the instance, dhg
/// whether the build is a pre-release, dhh the application's folder name, dhm its version).
/// </summary>
internal sealed class AppInfoProvider
{
    private static readonly AppInfoProvider instance = new AppInfoProvider();

    public static AppInfoProvider dhi()
    {
        return instance;
    }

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
