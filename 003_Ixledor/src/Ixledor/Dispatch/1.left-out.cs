using System;
using Ixledor;
using Ixledor.Dispatch;
using Ixledor.NAT.Dispatch;
using Ixledor.NAT.DispatchControl;
using CookComputing.XmlRpc;
using System.Net.Sockets;
using System.Timers;
using Ixledor.NAT.Dispatch.Stats;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// Snapshot of all metric, DNS and grouping settings returned by GetAllMetricSettings, so a
    /// caller can read them in one round trip instead of one call each.
    /// </summary>
    public class MetricSettings
    {
	    public bool metricLatencyEnabled;
	    public bool metricReliabilityEnabled;
	    public MetricBandwidthType metricBandwidthType;
	    public SelectionMethod metricSelectionMethod;
        public bool DnsOverrideEnabled;
        public string DnsOverrideAddress;
        /// <summary>
        /// Holds either an interface GUID or a mode name, matching what
        /// SetDnsServerOverrideSelectionMethod takes.
        /// </summary>
        public string DnsOverrideSelectionMethod;
        public bool SecureConnectionGrouping;
        public bool ShouldDispatchAuto;
    }

    /// <summary>
    /// Pairs an adapter list with the timestamp it was taken at, so a caller can hand that
    /// timestamp back to GetAdapters on its next poll.
    /// </summary>
    public class TimestampedInterfaceData
    {
        /// <summary>
        /// Held as int because XML-RPC has no 64-bit integer type; the value goes back unchanged as
        /// the argument of the next GetAdapters call.
        /// </summary>
        public int timeStamp;
        public DispatchInterfaceData[] adapters;
    }

    /// <summary>
    /// Startup behaviour returned by StartupResume: never dispatch, resume the previous state, or
    /// always dispatch.
    /// </summary>
    public enum StartupMode
    {
        NEVER,
        RESUME,
        ALWAYS,
    }
    
    public enum LicenseAction
    {
        NONE,
        REFRESH,
        GOTO,
        API_REDEEM,
    }

    /// <summary>
    /// The XML-RPC contract shared by the control panel and the service; each method's string name
    /// is what goes over the wire, so renaming a C# method is harmless but changing a name string
    /// breaks existing clients.
    /// </summary>
    public interface IDispatchCalls
    {
        [XmlRpcMethod("dispatch.IsDispatchingLocal", Description = "Returns TRUE if local Internet traffic is being Dispatched.")]
        bool IsDispatchingLocal();

        [XmlRpcMethod("dispatch.IsDispatchingClient", Description = "Returns TRUE if hotspot client Internet traffic is being Dispatched.")]
        bool IsDispatchingClient();

        [XmlRpcMethod("dispatch.ShouldDispatchLocal", Description = "Returns TRUE if local Internet traffic is always configured to Dispatch.")]
        bool ShouldDispatchLocal();

        [XmlRpcMethod("dispatch.ShouldDispatchClient", Description = "Returns TRUE if hotspot client Internet traffic is always configured to Dispatch.")]
        bool ShouldDispatchClient();

        [XmlRpcMethod("dispatch.ShouldDispatchAuto", Description = "Returns TRUE if Dispatch is configured to turn on and off automatically")]
        bool ShouldDispatchAuto();

        /// <summary>
        /// Returns StartupMode, not a bool, despite the description's wording; RESUME is the value
        /// that means the previous state is restored.
        /// </summary>
        [XmlRpcMethod("dispatch.StartupResume", Description = "Returns TRUE if Dispatch is configured to resume its previous state on startup")]
        StartupMode StartupResume();

        [XmlRpcMethod("dispatch.SetStartupResume", Description = "Set whether Dispatch will resume its previous state on startup")]
        void SetStartupResume(StartupMode resume);

        /// <summary>
        /// The argument is a timestamp the caller last saw, so passing the timeStamp from the
        /// previous reply lets the service answer only when adapter data has changed since then.
        /// </summary>
        [XmlRpcMethod("dispatch.GetAdapters", Description = "Returns a timestamp and list of DispatchInterfaceData objects for all currently attached network adapters. Takes a timestamp argument and checks whether there has been updated information since that timestamp.")]
        TimestampedInterfaceData GetAdapters(int requestListIfNewerThan);

        [XmlRpcMethod("dispatch.GetAdaptersActive", Description = "Returns a list of GUIDs of network adapters considered by dispatch (adapters with identified Internet connections).")]
        String[] GetAdaptersActive();

        [XmlRpcMethod("dispatch.GetAdaptersConfigured", Description = "Get list of adapter configuration settings.")]
        InterfaceConfigRetData[] GetAdaptersConfigured();

        [XmlRpcMethod("dispatch.GetAdapterStats", Description = "Returns a list of traffic statistics and connection metrics for active network adapters. Takes a timestamp argument and checks whether there has been updated information since that timestamp.")]
        StatsSlice[] GetAdapterStats(int statsNewerThan);

        [XmlRpcMethod("dispatch.GetAdaptersBwConfigured", Description = "Returns a list of adapter bandwidth configuration settings.")]
        InterfaceBwRetData[] GetAdaptersBwConfigured();
        
	    /// <summary>
	    /// Unlike most adapter calls here, this one is keyed by GUID only, with no gateway MAC.
	    /// </summary>
	    [XmlRpcMethod("dispatch.bandwidth.retest", Description = "Force a bandwidth retest on adapter.")]
	    void RetestBandwidth(String adapterGuid);

        [XmlRpcMethod("dispatch.EnableClientAggregation", Description = "Enable Dispatch for hotspot client Internet traffic.")]
        String EnableClientAggregation();

        [XmlRpcMethod("dispatch.DisableClientAggregation", Description = "Disable Dispatch for hotspot client Internet traffic.")]
        String DisableClientAggregation();

        [XmlRpcMethod("dispatch.EnableLocalAggregation", Description = "Enable Dispatch for local Internet traffic.")]
        String EnableLocalAggregation();

        [XmlRpcMethod("dispatch.DisableLocalAggregation", Description = "Disable Dispatch for local Internet traffic.")]
        String DisableLocalAggregation();

        [XmlRpcMethod("dispatch.EnableAutoAggregation", Description = "Enable Auto Dispatch for all Internet traffic.")]
        String EnableAutoAggregation();

        [XmlRpcMethod("dispatch.DisableAutoAggregation", Description = "Disable Auto Dispatch for all Internet traffic.")]
        String DisableAutoAggregation();
        
        [XmlRpcMethod("dispatch.ReportEventVal", Description = "Report Analytics Event for Dispatch. First argument is the feature, second is the event, and third is the value.")]
        void reportDispatchEvent(string strFeature, string strEvent, int value);

        [XmlRpcMethod("dispatch.ReportEvent", Description = "Report Analytics Event for Dispatch. First argument is the feature, second is the event.")]
        void reportDispatchEvent(string strFeature, string strEvent);

        [XmlRpcMethod("dispatch.ReportPage", Description = "Report Analytics Page View for Dispatch. First argument is the path, second is the feature, third is the event.")]
        void reportDispatchPage(string strPath, string strFeature, string strEvent);

        [XmlRpcMethod("dispatch.ReportPagePath", Description = "Report Analytics Page View for Dispatch. The argument is the path.")]
        void reportDispatchPagePath(string strPath);

        /// <summary>
        /// Adapters are keyed by the pair of adapter GUID and gateway MAC rather than GUID alone,
        /// so one adapter reached through different gateways can carry different settings.
        /// </summary>
        [XmlRpcMethod("dispatch.SetDispatchInterfaceState", Description = "Set configured state for adapter identified by GUID and GwMac. The first argument is the GUID, the second is the GwMac, and the third is the configuration state. 0 = PRIMARY, 1 = SECONDARY, 2 = BACKUP, 3 = NEVER.")]
        bool SetDispatchInterfaceState(String guid, String gwmac, DispatchConfigState state);

        /// <summary>
        /// The state numbers in the description must stay in step with DispatchConfigState, since
        /// enum values travel as plain integers.
        /// </summary>
        [XmlRpcMethod("dispatch.GetDispatchInterfaceState", Description = "Get the current adapter configuration state for adapter identified by GUID and GwMac. 0 = PRIMARY, 1 = SECONDARY, 2 = BACKUP, 3 = NEVER.")]
        DispatchConfigState GetDispatchInterfaceState(String guid, String gwmac);

        [XmlRpcMethod("dispatch.ClearDispatchInterfaceState", Description = "Reset all adapter configuration states to default settings.")]
        bool ClearDispatchInterfaceState();

        [XmlRpcMethod("dispatch.metrics.GetLatencyEnabled", Description = "Returns TRUE if connection Latency is considered when placing sockets on adapters.")]
        bool GetMetricLatencyEnabled();

        [XmlRpcMethod("dispatch.metrics.SetLatencyEnabled", Description = "Set whether to consider connection Latency when placing sockets on adapters.")]
        void SetMetricLatencyEnabled(bool enabled);

        [XmlRpcMethod("dispatch.metrics.GetReliabilityEnabled", Description = "Returns TRUE if connection Reliability is considered when placing sockets on adapters.")]
        bool GetMetricReliabilityEnabled();

        [XmlRpcMethod("dispatch.metrics.SetReliabilityEnabled", Description = "Set whether to consider connection Reliability when placing sockets on adapters.")]
        void SetMetricReliabilityEnabled(bool enabled);

        /// <summary>
        /// Enum values cross the wire as integers, so the numbers listed in these descriptions are
        /// part of the contract and reordering the enum would change their meaning.
        /// </summary>
        [XmlRpcMethod("dispatch.metrics.GetBandwidthType", Description = "Returns what type of bandwidth is considered when placing sockets on adapters. 0 = UPSTREAM and DOWNSTREAM, 1 = DOWNSTREAM Only.")]
        MetricBandwidthType GetMetricBandwidthType();

        [XmlRpcMethod("dispatch.metrics.SetBandwidthType", Description = "Set what type of bandwidth is considered when placing sockets on adapters. 0 = UPSTREAM and DOWNSTREAM, 1 = DOWNSTREAM Only.")]
        void SetMetricBandwidthType(MetricBandwidthType type);

        /// <summary>
        /// The listed values skip 1 and 3, so the SelectionMethod members must keep these explicit
        /// numbers rather than counting up from zero.
        /// </summary>
        [XmlRpcMethod("dispatch.metrics.GetSelectionMethod", Description = "Returns the selection method used when placing sockets on adapters. 0 = GEN2, 2 = RR, 4 = DOMINATE.")]
        SelectionMethod GetMetricSelectionMethod();

        [XmlRpcMethod("dispatch.metrics.SetSelectionMethod", Description = "Set the selection method used when placing sockets on adapters. 0 = GEN2, 2 = RR, 4 = DOMINATE.")]
        void SetMetricSelectionMethod(SelectionMethod method);

        [XmlRpcMethod("dispatch.metrics.GetAll", Description = "Returns a structure with all settings related to metrics.")]
        MetricSettings GetAllMetricSettings();

        [XmlRpcMethod("dispatch.stats.interface.GetLatency", Description = "Returns Latency measurement for interface identified by GUID.")]
        double GetLatency(String guid);

        [XmlRpcMethod("dispatch.stats.interface.GetReliability", Description = "Returns Reliability measurement for interface identified by GUID.")]
        double GetReliability(String guid);

        [XmlRpcMethod("dispatch.license.state", Description = "Returns the current license state.")]
        String LicenseState();

        [XmlRpcMethod("dispatch.license.allow", Description = "Check if the specified feature is allowed by currently used license. The argument is an integer code for the feature.")]
        bool LicenseAllow(int feature);

        [XmlRpcMethod("dispatch.license.allowed", Description = "Get allowed features")]
        int[] LicenseGetAllowed();

	    [XmlRpcMethod("dispatch.GetAllInfo", Description = "Returns a structure with all information needed for the Dashboard, including the adapter list, adapter statistics, current state, and license state.")]
	    DispatchInfo GetAllDispatchInfo();

	    /// <summary>
	    /// Int32 in bps tops out near 2.1 Gbps, and XML-RPC offers no wider integer type to carry
	    /// more.
	    /// </summary>
	    [XmlRpcMethod("dispatch.metrics.SetBandwidthMetric", Description = "Sets the bandwidth metric to a user defined value for the specified GUID and GwMac. The first argument is the GUID, the second is the GwMac, and the third is the bandwidth value in bps.")]
	    bool SetBandwidthMetric(String guid, String gwmac, Int32 bandwidth);

        [XmlRpcMethod("dispatch.metrics.GetIsSetUserDefined", Description = "Check if the user has specified a bandwidth value for the specified GUID and GwMac. The first argument is the GUID and the second is the GwMac.")]
        bool GetIsSetUserDefined(String guid, String gwmac);

        [XmlRpcMethod("dispatch.metrics.GetUserDefinedBandwidth", Description = "Returns the user defined bandwidth value for the specified GUID and GwMac. The first argument is the GUID and the second is the GwMac.")]
	    int GetUserDefinedBandwidth(String guid, String gwmac);
        
	    /// <summary>
	    /// The limit is in KB and day is the day of the month for the reset; a day of 0 means the
	    /// limit never resets.
	    /// </summary>
	    [XmlRpcMethod("dispatch.metrics.SetUserDefinedUsageLimit", Description = "Sets the user defined usage value for the specified interface. The arguments are GUID, GwMac, usage limit value in KB, and the day of the month to reset. 0 = Never Reset")]
	    bool SetUserDefinedUsageLimit(String guid, String gwmac, Int32 value, int day);

	    [XmlRpcMethod("dispatch.metrics.GetUserDefinedUsageLimits", Description = "Returns an array of the user defined usage values.")]
	    UsageLimitStruct[] GetUserDefinedUsageLimits();

	    [XmlRpcMethod("dispatch.metrics.ResetNetworkUsage", Description = "Resets the total up and down usage for the specified interface. The arguments are GUID and GwMac.")]
	    void ResetNetworkUsage(String guid, String gwmac);

	    /// <summary>
	    /// Both totals are in KB and capped by Int32, so each can express at most about 2 TB.
	    /// </summary>
	    [XmlRpcMethod("dispatch.metrics.SetNetworkUsage", Description = "Sets the total up and down usage for the specified interface. The arguments are the GUID, GwMac, usage up in KB, and usage down in KB.")]
	    void SetNetworkUsage(String guid, String gwmac, Int32 usageUp, Int32 usageDown);
        
        [XmlRpcMethod("dispatch.dns.SetDnsServerOverride", Description = "Sets whether DNS Override is enabled.")]
        void SetDnsServerOverride(bool enable);
        
        [XmlRpcMethod("dispatch.dns.GetDnsServerOverride", Description = "Gets whether DNS Override is enabled.")]
        bool GetDnsServerOverride();
        
        [XmlRpcMethod("dispatch.dns.SetDnsServerAddress", Description = "Sets the Server to use for DNS requests if DNS Override is enabled. Ex: 8.8.8.8")]
        void SetDnsServerAddress(string ipAddress);
        
        [XmlRpcMethod("dispatch.dns.GetDnsServerAddress", Description = "Gets the Server that will be used for DNS requests if DNS Override is enabled. Ex: 8.8.8.8")]
        string GetDnsServerAddress();
        
        [XmlRpcMethod("dispatch.dns.SetDnsServerOverrideSelectionMethod", Description = "Sets over which interface DNS requests should be forwarded if DNS Override is enabled")]
        void SetDnsServerOverrideSelectionMethod(string interfaceGuidOrMode);
        
        [XmlRpcMethod("dispatch.dns.GetDnsServerOverrideSelectionMethod", Description = "Gets over which interface DNS requests should be forwarded if DNS Override is enabled")]
        string GetDnsServerOverrideSelectionMethod();

	    [XmlRpcMethod("dispatch.apps.GetAppData", Description = "Returns a structure with information about the applications detected by Dispatch and associated application settings.")]
	    dispatchApplicationExtended[] GetDispatchApplicationData();

	    /// <summary>
	    /// The description names two arguments, but the call also takes a PathSelector between the
	    /// path and the interface GUID.
	    /// </summary>
	    [XmlRpcMethod("dispatch.apps.AddAppFilter", Description = "Adds a filter to restrict an application to a specific interface. The first argument is the full path to the application and the second is the GUID of the interface to use.")]
        void AddApplicationFilter(String appPath, PathSelector selectionMode, String interfaceGuid);

	    [XmlRpcMethod("dispatch.apps.ResetConnections", Description = "Clears (resets) current connection information for an application, causing sockets to be reestablished.")]
	    void ResetApplicationConnections(String appPath);

	    [XmlRpcMethod("dispatch.apps.ResetConnectionsOn", Description = "Clears (resets) current connection information for an application, causing sockets to be reestablished.")]
	    void ResetApplicationConnectionsOn(String appPath, String interfaceGuid);

	    [XmlRpcMethod("dispatch.apps.ResetUsage", Description = "Resets data usage count for an application.")]
	    void ResetApplicationUsage(String appPath);
        
	    [XmlRpcMethod("dispatch.stats.GetInterfaceList", Description = "Returns the list of interface statistics.")]
        InterfaceData[] StatsGetInterfaceList();

        
        [XmlRpcMethod("dispatch.apps.GetAll", Description = "Returns all of the information needed by the main Dispatch Dashboard.")]
        DispatchAppInfo GetDispatchApplicationInfoAll();

	    /// <summary>
	    /// Described as possibly blocking, so a caller on a UI thread may stall until the service
	    /// returns.
	    /// </summary>
	    [XmlRpcMethod("dispatch.nat.BreakSockets", Description = "Breaks all sockets outbound on an interface specified by the GUID. May block.")]
	    void BreakSocketsOnGuid(String guid);

	    /// <summary>
	    /// uint and ulong are not native XML-RPC types, so both ends must agree on how these
	    /// returns are carried.
	    /// </summary>
	    [XmlRpcMethod("dispatch.MaxActiveAdapters", Description = "Returns the maximum number of adapters used during this session.")]
	    uint GetMaxNumAdapters();
        
	    [XmlRpcMethod("dispatch.MaxCombinedBandwidth", Description = "Returns the maximum combined bandwidth achieved during this session.")]
	    ulong GetMaxCombinedBandwidth();

        [XmlRpcMethod("dispatch.seccon.SetGrouping", Description = "Sets whether Secure Connection Grouping is enabled.")]
        void SetSecureConnectionGrouping(bool enable);

        [XmlRpcMethod("dispatch.seccon.GetGrouping", Description = "Gets whether Secure Connection Grouping is enabled.")]
        bool GetSecureConnectionGrouping(); 

    };

}
