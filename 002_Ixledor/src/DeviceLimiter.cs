/// <summary>
/// The id that names this device to the licence's device limit (this machine's id), refreshed
/// whenever the licence is applied.
/// </summary>
internal static class DeviceLimiter
{
    public static string Hash { get; private set; }

    public static void RefreshHash()
    {
        Hash = Ixledor.Library.SystemFunctions.FetchSystemUUID(true);
    }
}
