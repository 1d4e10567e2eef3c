using Ixledor.LibTongue.Properties;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using InterfaceType = Ixledor.NAT.Interfaces.InterfaceType;

/// <summary>
/// What the windows say about adapters: a mobile-broadband or dial-up adapter counts as a slow
/// Internet connection, and a sharing type is named by the mode that uses it.
/// </summary>
internal static class InterfaceHelper
{
    public static bool IsLowSpeed(InterfaceData adapter)
    {
        switch (adapter == null ? InterfaceType.Unknown : adapter.Type)
        {
            case InterfaceType.Cellular:
            case InterfaceType.Wwan:
            case InterfaceType.GsmUsb:
            case InterfaceType.CdmaUsb:
            case InterfaceType.HilinkUsb:
                return true;
            default:
                return false;
        }
    }

    public static bool IsSpeedTooLow(string guid, InterfaceData[] adapters)
    {
        foreach (InterfaceData adapter in adapters ?? new InterfaceData[0])
        {
            if (Ixledor.Library.Comparators.CompareGuidStrings(adapter.Guid, guid))
            {
                return IsLowSpeed(adapter);
            }
        }
        return false;
    }

    /// <summary>The mode's name; there is one text for each, so shortName changes nothing.</summary>
    public static string GetSharingTypeName(SharingType type, bool shortName = false)
    {
        switch (type)
        {
            case SharingType.WIFI_INTERNET_CONNECTION_SHARING:
            case SharingType.ConfigETH5:
                return Resources.SettingsPanel_SettingsPanel_Wired_Router;
            case SharingType.WIRELESS_NETWORK_REPEATER:
                return Resources.SettingsPanel_SettingsPanel_Wi_Fi_Repeater;
            default:
                return Resources.SettingsPanel_SettingsPanel_Wi_Fi_Hotspot;
        }
    }
}
