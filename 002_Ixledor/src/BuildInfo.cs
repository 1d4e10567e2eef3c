/// <summary>
/// Static build metadata: a fixed build date and number, a prerelease flag, and cache folder and
/// product names taken from StringLookup.
/// </summary>
internal sealed class BuildInfo
{
    public static int BuildYear = 2018;
    public static int BuildMonth = 1;
    public static int BuildDay = 1;
    public static int BuildNumber = 38937;
    public static bool IsPrerelease = false;
    public static string CacheFolder = StringLookup.Get(1249652398);
    public static string ProductName = StringLookup.Get(1249652415);
}
