/*
 * Defines the XML-RPC contract of the Dispatch service and the plain data classes that carry its
 * results, then a smaller contract for the switchd daemon with its error codes. Each interface
 * method is bound to a dotted wire name by XmlRpcMethod, so a remote caller reaches it by that
 * string and passes only values XML-RPC can carry: scalars, strings, arrays and classes of public
 * fields. Bundled result types such as DispatchInfo, MetricSettings and DispatchAppInfo group
 * values that single calls return separately, saving round trips. The static imports let nested
 * types of DispatchControl, Stats and Interfaces be named without qualification.
 */
using static Ixledor.NAT.DispatchControl;
using static Ixledor.NAT.Dispatch.Stats;
using static Ixledor.NAT.Interfaces;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// The wire name in each attribute, not the C# method name, is what a caller invokes, so
    /// renaming a method is harmless but editing the string breaks every client built against it.
    /// State queries come in two kinds, Is* for what is running now and Should* for what is
    /// configured, and they are separate calls, so neither implies the other.
    /// </summary>
    public interface IDispatchCalls
    {
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.IsDispatchingLocal", Description = "Returns TRUE if local Internet traffic is being Dispatched.")]
        bool IsDispatchingLocal();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.IsDispatchingClient", Description = "Returns TRUE if hotspot client Internet traffic is being Dispatched.")]
        bool IsDispatchingClient();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ShouldDispatchLocal", Description = "Returns TRUE if local Internet traffic is always configured to Dispatch.")]
        bool ShouldDispatchLocal();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ShouldDispatchClient", Description = "Returns TRUE if hotspot client Internet traffic is always configured to Dispatch.")]
        bool ShouldDispatchClient();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ShouldDispatchAuto", Description = "Returns TRUE if Dispatch is configured to turn on and off automatically")]
        bool ShouldDispatchAuto();

        /// <summary>
        /// Returns a StartupMode, and SetStartupResume takes the same type, so a value read here
        /// can be written back unchanged.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.StartupResume", Description = "Returns TRUE if Dispatch is configured to resume its previous state on startup")]
        Ixledor.Dispatch.StartupMode StartupResume();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.SetStartupResume", Description = "Set whether Dispatch will resume its previous state on startup")]
        void SetStartupResume(Ixledor.Dispatch.StartupMode resume);

        /// <summary>
        /// Polling contract: pass the timeStamp from the previous TimestampedInterfaceData so the
        /// service can compare it with its own latest change; the stamp is a 32-bit int on both
        /// sides.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAdapters", Description = "Returns a timestamp and list of DispatchInterfaceData objects for all currently attached network adapters. Takes a timestamp argument and checks whether there has been updated information since that timestamp.")]
        TimestampedInterfaceData GetAdapters(int requestListIfNewerThan);

        /// <summary>
        /// Entries are GUID strings, the same form as DispatchInterfaceData.Guid, so a client marks
        /// active adapters by matching these strings against the GetAdapters list.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAdaptersActive", Description = "Returns a list of GUIDs of network adapters considered by dispatch (adapters with identified Internet connections).")]
        string[] GetAdaptersActive();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAdaptersConfigured", Description = "Get list of adapter configuration settings.")]
        InterfaceConfigRetData[] GetAdaptersConfigured();

        /// <summary>
        /// Takes the same kind of since-timestamp int as GetAdapters, so one polling loop can drive
        /// both lists.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAdapterStats", Description = "Returns a list of traffic statistics and connection metrics for active network adapters. Takes a timestamp argument and checks whether there has been updated information since that timestamp.")]
        StatsSlice[] GetAdapterStats(int statsNewerThan);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAdaptersBwConfigured", Description = "Returns a list of adapter bandwidth configuration settings.")]
        InterfaceBwRetData[] GetAdaptersBwConfigured();

        /// <summary>
        /// Returns nothing, and the adapter is named by GUID alone, without the gateway MAC that
        /// the configuration calls below also require.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.bandwidth.retest", Description = "Force a bandwidth retest on adapter.")]
        void RetestBandwidth(string adapterGuid);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.EnableClientAggregation", Description = "Enable Dispatch for hotspot client Internet traffic.")]
        string EnableClientAggregation();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.DisableClientAggregation", Description = "Disable Dispatch for hotspot client Internet traffic.")]
        string DisableClientAggregation();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.EnableLocalAggregation", Description = "Enable Dispatch for local Internet traffic.")]
        string EnableLocalAggregation();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.DisableLocalAggregation", Description = "Disable Dispatch for local Internet traffic.")]
        string DisableLocalAggregation(); 
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.EnableAutoAggregation", Description = "Enable Auto Dispatch for all Internet traffic.")]
        string EnableAutoAggregation();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.DisableAutoAggregation", Description = "Disable Auto Dispatch for all Internet traffic.")]
        string DisableAutoAggregation();

        /// <summary>
        /// XML-RPC has no overloading, so the two reportDispatchEvent overloads are told apart on
        /// the wire only by their distinct names, ReportEventVal with the int value and ReportEvent
        /// without it; any further overload needs its own wire name too.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ReportEventVal", Description = "Report Analytics Event for Dispatch. First argument is the feature, second is the event, and third is the value.")]
        void reportDispatchEvent(string strFeature, string strEvent, int value);
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ReportEvent", Description = "Report Analytics Event for Dispatch. First argument is the feature, second is the event.")]
        void reportDispatchEvent(string strFeature, string strEvent);
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ReportPage", Description = "Report Analytics Page View for Dispatch. First argument is the path, second is the feature, third is the event.")]
        void reportDispatchPage(string strPath, string strFeature, string strEvent);
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ReportPagePath", Description = "Report Analytics Page View for Dispatch. The argument is the path.")]
        void reportDispatchPagePath(string strPath);

        /// <summary>
        /// Configuration is selected by the pair of guid and gwmac, both strings; the state crosses
        /// the wire as the integer code listed in the description, so DispatchConfigState members
        /// must keep those numeric values.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.SetDispatchInterfaceState", Description = "Set configured state for adapter identified by GUID and GwMac. The first argument is the GUID, the second is the GwMac, and the third is the configuration state. 0 = PRIMARY, 1 = SECONDARY, 2 = BACKUP, 3 = NEVER.")]
        bool SetDispatchInterfaceState(string guid, string gwmac, DispatchConfigState state);

        /// <summary>
        /// Reads back what SetDispatchInterfaceState stores for the same guid and gwmac pair;
        /// DispatchInterfaceData.DispatchConfigState carries the same enum per adapter in
        /// GetAdapters results.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetDispatchInterfaceState", Description = "Get the current adapter configuration state for adapter identified by GUID and GwMac. 0 = PRIMARY, 1 = SECONDARY, 2 = BACKUP, 3 = NEVER.")]
        DispatchConfigState GetDispatchInterfaceState(string guid, string gwmac);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.ClearDispatchInterfaceState", Description = "Reset all adapter configuration states to default settings.")]
        bool ClearDispatchInterfaceState();
        
        /// <summary>
        /// The metrics getters and setters come in pairs over one setting each;
        /// GetAllMetricSettings returns all of them, with the DNS, grouping and auto settings, in
        /// one MetricSettings object.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetLatencyEnabled", Description = "Returns TRUE if connection Latency is considered when placing sockets on adapters.")]
        bool GetMetricLatencyEnabled();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetLatencyEnabled", Description = "Set whether to consider connection Latency when placing sockets on adapters.")]
        void SetMetricLatencyEnabled(bool enabled);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetReliabilityEnabled", Description = "Returns TRUE if connection Reliability is considered when placing sockets on adapters.")]
        bool GetMetricReliabilityEnabled();
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetReliabilityEnabled", Description = "Set whether to consider connection Reliability when placing sockets on adapters.")]
        void SetMetricReliabilityEnabled(bool enabled);
        
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetBandwidthType", Description = "Returns what type of bandwidth is considered when placing sockets on adapters. 0 = UPSTREAM and DOWNSTREAM, 1 = DOWNSTREAM Only.")]
        MetricBandwidthType GetMetricBandwidthType();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetBandwidthType", Description = "Set what type of bandwidth is considered when placing sockets on adapters. 0 = UPSTREAM and DOWNSTREAM, 1 = DOWNSTREAM Only.")]
        void SetMetricBandwidthType(MetricBandwidthType type);

        /// <summary>
        /// The listed codes are 0, 2 and 4, so a client must send those numbers, not positions in a
        /// list of three.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetSelectionMethod", Description = "Returns the selection method used when placing sockets on adapters. 0 = GEN2, 2 = RR, 4 = DOMINATE.")]
        SelectionMethod GetMetricSelectionMethod();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetSelectionMethod", Description = "Set the selection method used when placing sockets on adapters. 0 = GEN2, 2 = RR, 4 = DOMINATE.")]
        void SetMetricSelectionMethod(SelectionMethod method);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetAll", Description = "Returns a structure with all settings related to metrics.")]
        MetricSettings GetAllMetricSettings();
        
        /// <summary>
        /// Keyed by GUID alone, unlike the configuration calls that also take gwmac; the result is
        /// a double, so the measurement can be fractional.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.stats.interface.GetLatency", Description = "Returns Latency measurement for interface identified by GUID.")]
        double GetLatency(string guid);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.stats.interface.GetReliability", Description = "Returns Reliability measurement for interface identified by GUID.")]
        double GetReliability(string guid);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.license.state", Description = "Returns the current license state.")]
        string LicenseState();

        /// <summary>
        /// feature takes integer codes of the same kind LicenseGetAllowed returns and
        /// DispatchInfo.Allowed carries, so a client holding that list can test membership locally
        /// instead of calling this per feature.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.license.allow", Description = "Check if the specified feature is allowed by currently used license. The argument is an integer code for the feature.")]
        bool LicenseAllow(int feature);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.license.allowed", Description = "Get allowed features")]
        int[] LicenseGetAllowed();

        /// <summary>
        /// One call fills a DispatchInfo with the state flags, running times, license data, usage
        /// limits and bandwidth overrides that otherwise take several calls.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.GetAllInfo", Description = "Returns a structure with all information needed for the Dashboard, including the adapter list, adapter statistics, current state, and license state.")]
        DispatchInfo GetAllDispatchInfo();

        /// <summary>
        /// bandwidth is a signed 32-bit int in bps, so the largest settable value is 2,147,483,647
        /// bps, about 2.1 Gbps; GetIsSetUserDefined and GetUserDefinedBandwidth read the same guid
        /// and gwmac entry back.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetBandwidthMetric", Description = "Sets the bandwidth metric to a user defined value for the specified GUID and GwMac. The first argument is the GUID, the second is the GwMac, and the third is the bandwidth value in bps.")]
        bool SetBandwidthMetric(string guid, string gwmac, int bandwidth);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetIsSetUserDefined", Description = "Check if the user has specified a bandwidth value for the specified GUID and GwMac. The first argument is the GUID and the second is the GwMac.")]
        bool GetIsSetUserDefined(string guid, string gwmac);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetUserDefinedBandwidth", Description = "Returns the user defined bandwidth value for the specified GUID and GwMac. The first argument is the GUID and the second is the GwMac.")]
        int GetUserDefinedBandwidth(string guid, string gwmac);

        /// <summary>
        /// value is an int in KB, capping a limit at 2,147,483,647 KB, roughly 2 TB; day 0 means
        /// the limit never resets, and the entries are read back through GetUserDefinedUsageLimits
        /// and DispatchInfo.usageLimits.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetUserDefinedUsageLimit", Description = "Sets the user defined usage value for the specified interface. The arguments are GUID, GwMac, usage limit value in KB, and the day of the month to reset. 0 = Never Reset")]
        bool SetUserDefinedUsageLimit(string guid, string gwmac, int value, int day);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.GetUserDefinedUsageLimits", Description = "Returns an array of the user defined usage values.")]
        UsageLimitStruct[] GetUserDefinedUsageLimits();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.ResetNetworkUsage", Description = "Resets the total up and down usage for the specified interface. The arguments are GUID and GwMac.")]
        void ResetNetworkUsage(string guid, string gwmac);

        /// <summary>
        /// ResetNetworkUsage clears the counters for one guid and gwmac pair, while this call sets
        /// them to chosen KB values, each limited to the int range like the usage limit.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.metrics.SetNetworkUsage", Description = "Sets the total up and down usage for the specified interface. The arguments are the GUID, GwMac, usage up in KB, and usage down in KB.")]
        void SetNetworkUsage(string guid, string gwmac, int usageUp, int usageDown);

        /// <summary>
        /// DNS override has three parts set separately: the enable flag, the server address and the
        /// interface or mode that carries the requests; per the descriptions, the address and
        /// selection matter only while the flag is on.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.SetDnsServerOverride", Description = "Sets whether DNS Override is enabled.")]
        void SetDnsServerOverride(bool enable);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.GetDnsServerOverride", Description = "Gets whether DNS Override is enabled.")]
        bool GetDnsServerOverride();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.SetDnsServerAddress", Description = "Sets the Server to use for DNS requests if DNS Override is enabled. Ex: 8.8.8.8")]
        void SetDnsServerAddress(string ipAddress);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.GetDnsServerAddress", Description = "Gets the Server that will be used for DNS requests if DNS Override is enabled. Ex: 8.8.8.8")]
        string GetDnsServerAddress();

        /// <summary>
        /// One string parameter carries either an interface GUID or a mode name, and the getter
        /// returns the same string type, so callers must tell the two forms apart themselves.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.SetDnsServerOverrideSelectionMethod", Description = "Sets over which interface DNS requests should be forwarded if DNS Override is enabled")]
        void SetDnsServerOverrideSelectionMethod(string interfaceGuidOrMode);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.dns.GetDnsServerOverrideSelectionMethod", Description = "Gets over which interface DNS requests should be forwarded if DNS Override is enabled")]
        string GetDnsServerOverrideSelectionMethod();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.GetAppData", Description = "Returns a structure with information about the applications detected by Dispatch and associated application settings.")]
        dispatchApplicationExtended[] GetDispatchApplicationData();

        /// <summary>
        /// The filter is keyed by the full application path, the same string the three reset calls
        /// below take; selectionMode is a DispatchControl.PathSelector value sent alongside
        /// interfaceGuid.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.AddAppFilter", Description = "Adds a filter to restrict an application to a specific interface. The first argument is the full path to the application and the second is the GUID of the interface to use.")]
        void AddApplicationFilter(string appPath, Ixledor.NAT.DispatchControl.PathSelector selectionMode, string interfaceGuid);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.ResetConnections", Description = "Clears (resets) current connection information for an application, causing sockets to be reestablished.")]
        void ResetApplicationConnections(string appPath);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.ResetConnectionsOn", Description = "Clears (resets) current connection information for an application, causing sockets to be reestablished.")]
        void ResetApplicationConnectionsOn(string appPath, string interfaceGuid);

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.ResetUsage", Description = "Resets data usage count for an application.")]
        void ResetApplicationUsage(string appPath);

        /// <summary>
        /// Fully qualified because the static imports of both Stats and Interfaces bring a nested
        /// InterfaceData into scope; this one is the statistics type, not the base class of
        /// DispatchInterfaceData.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.stats.GetInterfaceList", Description = "Returns the list of interface statistics.")]
        Ixledor.NAT.Dispatch.Stats.InterfaceData[] StatsGetInterfaceList();

        /// <summary>
        /// Returns a DispatchAppInfo, pairing the GetAppData array with this statistics list in one
        /// round trip.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.apps.GetAll", Description = "Returns all of the information needed by the main Dispatch Dashboard.")]
        DispatchAppInfo GetDispatchApplicationInfoAll();

        [CookComputing.XmlRpc.XmlRpcMethod("dispatch.nat.BreakSockets", Description = "Breaks all sockets outbound on an interface specified by the GUID. May block.")]
        void BreakSocketsOnGuid(string guid);

		/// <summary>
		/// Session peaks typed uint and ulong, so neither can be negative; they report maxima
		/// reached, not current values.
		/// </summary>
		[CookComputing.XmlRpc.XmlRpcMethod("dispatch.MaxActiveAdapters", Description = "Returns the maximum number of adapters used during this session.")]
		uint GetMaxNumAdapters();
		
		[CookComputing.XmlRpc.XmlRpcMethod("dispatch.MaxCombinedBandwidth", Description = "Returns the maximum combined bandwidth achieved during this session.")]
		ulong GetMaxCombinedBandwidth();
		
		[CookComputing.XmlRpc.XmlRpcMethod("dispatch.seccon.SetGrouping", Description = "Sets whether Secure Connection Grouping is enabled.")]
		void SetSecureConnectionGrouping(bool enable);

		[CookComputing.XmlRpc.XmlRpcMethod("dispatch.seccon.GetGrouping", Description = "Gets whether Secure Connection Grouping is enabled.")]
		bool GetSecureConnectionGrouping();
	}

    //Ixledor.Dispatch types for use in XMLRPC
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class LicenseInformation
    {
        /// <summary>
        /// All three fields start null, the same as the C# default for string fields, so a caller
        /// fills in only what applies.
        /// </summary>
        public LicenseInformation()
        {
            email = null;
            key = null;
            error = null;
        }

        public string email;
        public string key;
        public string error;
    }

    /// <summary>
    /// Members carry implicit values NONE = 0 to API_REDEEM = 3, so inserting or reordering members
    /// changes the numbers clients see if the enum is sent as an integer.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public enum LicenseAction
    {
        NONE,
        REFRESH,
        GOTO,
        API_REDEEM
    };

    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class LicenseReturn
    {
        /// <summary>
        /// The defaults describe the case with no license entered: not good, no action and no extra
        /// data, so code building a reply only overwrites what differs.
        /// </summary>
        public LicenseReturn()
        {
            good = false;
            message = "No License Entered";
            action = LicenseAction.NONE;
            actionExtra = null;
        }
        public bool good;
        public string message;
        public LicenseAction action;
        public string actionExtra;
    }

    /// <summary>
    /// Snapshot returned by GetAllMetricSettings: its nine public fields line up by name with the
    /// separate metrics, DNS, secure-grouping and auto getters, so a client can load a settings
    /// page in one call.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class MetricSettings
    {
        public bool       metricLatencyEnabled;
        public bool       metricReliabilityEnabled;
        public MetricBandwidthType metricBandwidthType;
        public SelectionMethod metricSelectionMethod;
        public bool       DnsOverrideEnabled;
        public string     DnsOverrideAddress;
        public string     DnsOverrideSelectionMethod;
        public bool       SecureConnectionGrouping;
        public bool       ShouldDispatchAuto;
    }

    /// <summary>
    /// Values are NEVER = 0, RESUME = 1 and ALWAYS = 2 by position; inserting a member shifts the
    /// values after it.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public enum StartupMode
    {
        NEVER,
        RESUME,
        ALWAYS
    };
    
    /// <summary>
    /// Filled by GetAllDispatchInfo; local and client traffic each get an Is flag, a Should flag
    /// and a running time in seconds, mirroring the separate getters.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class DispatchInfo
    {
        public bool                 IsDispatchingLocal;
        public long                 LocalSecondsSinceStart;
        public bool                 ShouldDispatchLocal;
        public bool                 IsTrackingEnabled;
        public bool                 IsDispatchingClient;
        public long                 ClientSecondsSinceStart;
        public bool                 ShouldDispatchClient;
        public bool                 ShouldDispatchAuto;
        public string               LicenseState;
        /// <summary>
        /// Feature codes of the same int kind LicenseAllow tests, letting a dashboard decide per
        /// feature without another call.
        /// </summary>
        public int [] 				Allowed; 
        public UsageLimitStruct[]   usageLimits;
        public InterfaceBwRetData[] userDefinedBandwidth;
        public bool                 DnsOverrideRecommended;
        public uint					AutoOffLimit;
    }

    /// <summary>
    /// Result of GetDispatchApplicationInfoAll; interfaceData is the statistics InterfaceData from
    /// NAT.Dispatch.Stats, written out in full for the same name clash as StatsGetInterfaceList.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class DispatchAppInfo
    {
        public dispatchApplicationExtended[] appData;
        public Ixledor.NAT.Dispatch.Stats.InterfaceData[] interfaceData;
    }

    /// <summary>
    /// Extends the base adapter description with two dispatch fields and is the element type of
    /// TimestampedInterfaceData.adapters returned by GetAdapters.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class DispatchInterfaceData : Ixledor.NAT.Interfaces.InterfaceData
    {
        /// <summary>
        /// New objects start inactive and in the NEVER state, so an adapter converted by FromBase
        /// reads as unused until a caller sets both properties.
        /// </summary>
        public DispatchInterfaceData()
        {
            DispatchActive = false;
            DispatchConfigState = DispatchConfigState.NEVER;
        }

        public bool DispatchActive { get; set; }
        public DispatchConfigState DispatchConfigState { get; set; }

        /// <summary>
        /// Builds a new derived object and copies the twelve base members one by one, since an
        /// instance created as the base type cannot be cast down; a member added to the base class
        /// must be added here too or it stays at its default. A null id throws
        /// NullReferenceException at the first read.
        /// </summary>
        public static DispatchInterfaceData FromBase(Ixledor.NAT.Interfaces.InterfaceData id)
        {
            var ret = new DispatchInterfaceData();
            ret.Name = id.Name;
            ret.Guid = id.Guid;
            ret.Index = id.Index;
            ret.Mac = id.Mac;
            ret.GwMac = id.GwMac;
            ret.Ip = id.Ip;
            ret.IpMask = id.IpMask;
            ret.Type = id.Type;
            ret.Speed = id.Speed;
            ret.hasInternet = id.hasInternet;
            ret.State = id.State;
            ret.ExtraData = id.ExtraData;

            return ret;
        }
    }

    /// <summary>
    /// timeStamp is the value a client passes back to GetAdapters on its next poll; adapters holds
    /// the list as of that stamp.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class TimestampedInterfaceData
    {
        public int timeStamp;
        public DispatchInterfaceData[] adapters;
    }
}

namespace Ixledor.Switchboard
{
    /// <summary>
    /// Each narrower category keeps the hex prefix of the broader one: UI codes start 0x5B1,
    /// configuration UI codes 0x5B101, and the Dispatch code is one above the generic configuration
    /// code.
    /// </summary>
    public enum ErrorNumbers : uint
    {
        SWITCHBOARD_SERVICE__GENERIC = 0x5B000000,  // 1526726656 - Errors originating in the service
        SWITCHBOARD_UI_GENERIC = 0x5B100000,        // 1527775232 - Errors originating in the user interface
        SWITCHBOARD_UI_CONFIG_GENERIC = 0x5B101000, // 1527779328 - Errors originating in the configuration user interface
        SWITCHBOARD_UI_CONFIG_DISPATCH = 0x5B101001, // 1527779329
    }

    /// <summary>
    /// Methods map to switchd_api.* wire names and carry no descriptions; the commands and setters
    /// return an int status, while the getters return strings, arrays, an int state or a bool.
    /// </summary>
    public interface ISwitchdOps
    {
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.login")]
        int Login();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.logout")]
        int Logout();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.connect")]
        int Connect(string hub);

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.disconnect")]
        int Disconnect(string hub);

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.exit")]
        int Exit();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.set_user")]
        int SetUser(string username);

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.set_server")]
        int SetServer(string server, int port);

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.set_password")]
        int SetPassword(string str);
        
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.set_role")]
        int SetRole(string role);
        
        /// <summary>
        /// hasInternet is passed as a string rather than a bool, so the caller must send the text
        /// form the daemon accepts.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.set_has_internet")]
        int SetHasInternet(string hasInternet);

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_server")]
        string GetServer();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_user")]
        string GetUser();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_domain")]
        string GetDomain();
        
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_role")]
        string GetRole();
        
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_resource")]
        string GetResource();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_secure")]
        string GetSecure();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_state")]
        int GetState();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_current_connections")]
        string[] GetCurrentConnections();

        /// <summary>
        /// XmlRpcStruct is an untyped name-to-value map, so members of each tunnel entry are read
        /// by key at run time with no compile-time check.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_tunnel_connections")]
        CookComputing.XmlRpc.XmlRpcStruct[] GetTunnelConnections();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_roster")]
        string[] GetRoster();

        [CookComputing.XmlRpc.XmlRpcMethod("switchd_api.get_internet_connected")]
        bool GetInternetConnected();
    };
}
