using System.Drawing;

/// <summary>
/// The window's icons and button images, by the names its callers use (aib/aid/aic a button's
/// rest, hover and pressed images, ahy/aia/ahz the info button's, aig and aiw the error and
/// warning marks). The art is not in the sources: each is a blank 16x16 placeholder.
/// </summary>
internal static class IconResources
{
    private static Bitmap Blank() => new Bitmap(16, 16);

    public static Bitmap GetPasswordIcon() => Blank();
    public static Bitmap GetInitIcon() => Blank();
    public static Bitmap GetServiceDownIcon() => Blank();
    public static Bitmap GetStopIcon() => Blank();
    public static Bitmap GetClosedIcon() => Blank();
    public static Bitmap GetConnectedIcon() => Blank();
    public static Bitmap GetDownloadSpeedIcon() => Blank();
    public static Bitmap GetInternetIcon() => Blank();
    public static Bitmap GetIncompatibleIcon() => Blank();
    public static Bitmap ahy() => Blank();
    public static Bitmap ahz() => Blank();
    public static Bitmap aia() => Blank();
    public static Bitmap aib() => Blank();
    public static Bitmap aic() => Blank();
    public static Bitmap aid() => Blank();
    public static Bitmap aig() => Blank();
    public static Bitmap aiw() => Blank();
}

/// <summary>Where the clients' device icons lie among the program's resources (none are in the sources).</summary>
internal static class Images_Resources
{
    public const string Peer_Icons_Prefix = "Ixledor.Resources.Peers.";
}
