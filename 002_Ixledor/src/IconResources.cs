using System.Drawing;

/// <summary>
/// The window's icons and button images, by the names its callers use (aig and aiw the two marks
/// of the error boxes). The art is not in the sources: each is a blank 16x16 placeholder.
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
    public static Bitmap GetInfoButtonIcon() => Blank();
    public static Bitmap GetInfoButtonPressedIcon() => Blank();
    public static Bitmap GetInfoButtonHoverIcon() => Blank();
    public static Bitmap GetButtonIcon() => Blank();
    public static Bitmap GetButtonPressedIcon() => Blank();
    public static Bitmap GetButtonHoverIcon() => Blank();
    public static Bitmap aig() => Blank();
    public static Bitmap aiw() => Blank();
}

/// <summary>Where the clients' device icons lie among the program's resources (none are in the sources).</summary>
internal static class Images_Resources
{
    public const string Peer_Icons_Prefix = "Ixledor.Resources.Peers.";
}
