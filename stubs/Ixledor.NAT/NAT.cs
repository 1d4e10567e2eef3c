// Stand-in for the product's NAT driver library (the driver is a device): the types that the
// service and the programs share. The command-line client and the tray program name the same five
// gaming modes in two ways.
namespace Ixledor.NAT
{
	public static partial class GamingMode
	{
		public enum ActionType
		{
			Auto, ByPassForced, DualForced, SingleForced, Off,
			CUSTOM = ByPassForced, GAMING = DualForced, TORRENT = SingleForced, VPN = Off,
		}
	}

	public static partial class Interfaces
	{
		public enum InterfaceType
		{
			Unknown, Wan, WiFi, Wifi = WiFi, WifiClient, WifiSharing, VirtualWifi, HOTSPOT, USB, Cellular, Wwan,
			GsmUsb, CdmaUsb, HilinkUsb, NdisLwf, NatMultiply,
		}

		public enum InterfaceState { Unknown, Connected, Connecting, Disconnected, Disconnecting, Disabled, Unplugged, Refresh }
	}
}
