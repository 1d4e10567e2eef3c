using System;
using System.Runtime.Serialization;
using ActionType = Ixledor.NAT.GamingMode.ActionType;
using InterfaceState = Ixledor.NAT.Interfaces.InterfaceState;
using InterfaceType = Ixledor.NAT.Interfaces.InterfaceType;

namespace Ixledor.ServiceComms.IxledorNOWServiceClient
{
	// The data the service sends and takes. Where the callers spell one value in several ways, the
	// names share that value and only the first name goes over the wire.

	[DataContract]
	public enum SharingStatus
	{
		[EnumMember] STOPPED, Stopped = STOPPED, DISABLED = STOPPED, Disabled = STOPPED,
		[EnumMember] STARTING, Starting = STARTING,
		[EnumMember] SHARING, Running = SHARING, On = SHARING, ENABLED = SHARING,
		[EnumMember] STOPPING, Stopping = STOPPING,
		[EnumMember] PAUSED, Paused = PAUSED, PausedTop = PAUSED,
		[EnumMember] UPDATING, Restarting = UPDATING,
	}

	[DataContract]
	public enum ClientState
	{
		[EnumMember] CONNECTED, Connected = CONNECTED,
		[EnumMember] CONNECTED_STATIC_IP,
		// Away is the tray's name for a client that left and is kept in the disconnected list (its
		// rows offer Remove and show the last used address only then).
		[EnumMember] DISCONNECTED, Disconnected = DISCONNECTED, Away = DISCONNECTED,
		[EnumMember] Connecting,
		[EnumMember] Disconnecting,
		[EnumMember] Blocked,
	}

	/// <summary>How the connection is shared; the Config* values are abilities an adapter lists.</summary>
	[DataContract]
	public enum SharingType
	{
		[EnumMember] WIFI_INTERNET_CONNECTION_SHARING, InternetSharing = WIFI_INTERNET_CONNECTION_SHARING, NAT_LAN = WIFI_INTERNET_CONNECTION_SHARING,
		[EnumMember] VIRTUAL_ACCESS_POINT, MobileHotspot = VIRTUAL_ACCESS_POINT, NAT_WLAN = VIRTUAL_ACCESS_POINT, AD_HOC = VIRTUAL_ACCESS_POINT,
		[EnumMember] WIRELESS_NETWORK_REPEATER, RepeatNetwork = WIRELESS_NETWORK_REPEATER, REPEATER = WIRELESS_NETWORK_REPEATER,
		[EnumMember] ConfigBand,
		[EnumMember] ConfigBand5G80MHz,
		[EnumMember] ConfigETH5,
	}

	[DataContract]
	public enum EncryptionMethod
	{
		[EnumMember] WPA2_AES,
		[EnumMember] NONE,
		[EnumMember] WEP,
		[EnumMember] Open,
	}

	[DataContract]
	public enum PausePolicy { [EnumMember] Pause, [EnumMember] Ignore }

	[DataContract]
	public enum PowerManagementState { [EnumMember] Enabled, [EnumMember] Disabled, [EnumMember] WLAN }

	[DataContract]
	public enum AdapterPowerManagementState { [EnumMember] Enabled, [EnumMember] Disabled, [EnumMember] Off }

	[DataContract]
	public enum WindowsSavedProfilesProfileConnectionStatus
	{
		[EnumMember] DISCONNECTED,
		[EnumMember] CONNECTED_2_4, Connected = CONNECTED_2_4,
		[EnumMember] CONNECTED_5,
	}

	[DataContract]
	public class ActionResult
	{
		[DataMember] public bool res;
		[DataMember] public Errors err;
	}

	[DataContract]
	public class ClientAccessRights
	{
		[DataMember] public bool Internet;
		[DataMember] public bool Local;
	}

	[DataContract]
	public class IxledorNOWClientData
	{
		[DataMember] public string MacString;
		[DataMember] public string IP;
		[DataMember] public string hostname;
		[DataMember] public string displayName;
		[DataMember] public ClientState state;
		[DataMember] public string StaticIP;
		[DataMember] public ClientAccessRights accessRights;
		[DataMember] public ActionType GamingModeType;
		[DataMember] public string icon;
		[DataMember] public string vendor;
		[DataMember] public string vci;
		[DataMember] public DateTime dateconnected;
		[DataMember] public DateTime datefirstseen;
		[DataMember] public ulong secondsConnected;
		[DataMember] public uint totalConnections;
		[DataMember] public int receivedSignalStrength;
		[DataMember] public long SpeedKbpsDownload;
		[DataMember] public long SpeedKbpsUpload;
		[DataMember] public long UsageBytesDownload;
		[DataMember] public long UsageBytesUpload;
	}

	/// <summary>A sharing mode with its encryption (the current one, or one an adapter supports).</summary>
	[DataContract]
	public class SharingMode
	{
		[DataMember] public SharingType mode;
		[DataMember] public EncryptionMethod enc;
	}

	[DataContract]
	public class HotspotSettings
	{
		[DataMember] public string ssid;
		[DataMember] public string password;
		[DataMember] public SharingMode currentAPMode = new SharingMode();
		[DataMember] public string repeatedProfile;
		[DataMember] public string internetGuid;
		[DataMember] public bool internet;
		[DataMember] public string currentAPGuid;
		[DataMember] public bool bridged;
		[DataMember] public bool ConfiguredToRun2;
	}

	[DataContract]
	public class RestrictedInterfaceInfo
	{
		[DataMember] public bool Restricted;
	}

	[DataContract]
	public class WirelessInterfaceInfo
	{
		[DataMember] public int Channel;
		[DataMember] public string NetworkName;
	}

	[DataContract]
	public class InterfaceExtraData
	{
		[DataMember] public RestrictedInterfaceInfo rii;
		[DataMember] public WirelessInterfaceInfo wii;
	}

	[DataContract]
	public class InterfaceData
	{
		[DataMember] public string Guid;
		[DataMember] public string Name;
		[DataMember] public string Ip;
		[DataMember] public string Mac;
		[DataMember] public uint Index;
		[DataMember] public InterfaceType Type;
		[DataMember] public InterfaceState State;
		[DataMember] public string GwMac;
		[DataMember] public string HardwareId;
		[DataMember] public SharingMode[] SupportedModes = new SharingMode[0];
		[DataMember] public InterfaceExtraData ExtraData = new InterfaceExtraData();
		[DataMember] public bool WarnNoInternet;
		[DataMember] public bool hasInternet;
	}

	[DataContract]
	public class WindowsSavedProfilesClonableProfile
	{
		[DataMember] public string profileName;
		[DataMember] public string ssid;
		[DataMember] public WindowsSavedProfilesProfileConnectionStatus Status;
	}

	/// <summary>What GetState returns: the settings, the adapters and the networks that can be repeated.</summary>
	[DataContract]
	public class IxledorState
	{
		[DataMember] public HotspotSettings data;
		[DataMember] public InterfaceData[] interfaceList;
		[DataMember] public WindowsSavedProfilesClonableProfile[] repeatableNetworks;
	}

	/// <summary>What GetInfo returns about the running hotspot.</summary>
	[DataContract]
	public class IxledorInfo
	{
		[DataMember] public long upTime;
		[DataMember] public InterfaceData upstreamInterface;
		[DataMember] public string repeatedNetwork;
		[DataMember] public string hostName;
		[DataMember] public string ip;
		[DataMember] public ulong adblockTrackerBlocks;
		[DataMember] public ulong adblockTrackerBlocksAllTime;
	}

	[DataContract]
	public class DnsStatus
	{
		[DataMember] public bool Running;
		[DataMember] public bool Checking;
		[DataMember] public string Chosen;
		[DataMember] public string InEffect;
		[DataMember] public string NotResponding;
		[DataMember] public string Origin;
	}
}
