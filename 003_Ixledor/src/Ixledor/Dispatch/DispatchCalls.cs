using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using CookComputing.XmlRpc;
using Ixledor.Branding;
using Ixledor.Library;
using Ixledor.NAT;
using static Ixledor.NAT.Interfaces;
using Ixledor.Plugin.Comms;
using Ixledor.Plugin.License;
using Microsoft.Win32;
using Ixledor.Analytics;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// RPC handler the user interface calls to read and change dispatch settings. Setters that
    /// change state check a licence feature first and call SettingsStore.SaveSettings after the
    /// change.
    /// </summary>
    public class DispatchCalls : XmlrpcCommsHandler, IDispatchCalls
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
                                                        MethodBase.GetCurrentMethod().DeclaringType);
        
		/// <summary>
		/// Returned by EnableLocalAggregation and EnableClientAggregation when automatic dispatch is selected.
		/// </summary>
		private static String msg_auto = Strings._L("Cannot set aggregation values while automatic dispatch is enabled");
		/// <summary>
		/// Returned by DisableLocalAggregation when automatic dispatch is selected.
		/// </summary>
		private static String msg_not_auto = Strings._L("Cannot set aggregation values while automatic dispatch is disabled");
		private static String msg_not_lic = Strings._L("You do not have access to multiple connection feature.");
		private static String msg_lic_expire = Strings._L("Your copy of Ixledor is not activated, or the activation period has expired.");
        private static String msg_noncap = Strings._L("client does not support advertisement acceleration (offline setup)");

        /// <summary>Loads the saved settings into the driver (SettingsStore), as the handler starts.</summary>
        public DispatchCalls()
        {
            SettingsStore.LoadSettings(this);
        }

        public override string Name
        {
            get { return Strings._L("Dispatch"); }
        }

        public override string Description
        {
            get { return Strings._L("An interface to IxledorDispatch"); }
        }

        public bool IsDispatchingLocal()
        {
            return DispatchControl.IsDispatchingLocal();
        }

        public bool IsDispatchingClient()
        {
            return DispatchControl.IsDispatchingClient();
        }

        public bool ShouldDispatchLocal()
        {
            return DispatchControl.ShouldDispatchLocal();
        }

        public bool ShouldDispatchClient()
        {
            return DispatchControl.ShouldDispatchClient();
        }

        public bool ShouldDispatchAuto()
        {
            return DispatchControl.ShouldDispatchAuto();
        }

        /// <param name="requestListIfNewerThan"> use listtime to only request
        /// a list if it is newer than requestListIfNewerThan </param>
        public TimestampedInterfaceData GetAdapters(int requestListIfNewerThan)
        {
            // Passes the caller's last-seen list time through, so the cache can skip sending a
            // list that has not changed.
            return InterfaceCache.GetTimestampedInterfaces(requestListIfNewerThan);
        }

        public bool GetTrackingInfo()
        {
            //Already running, with interface list: return true
            return true;
        }

        /// <summary>
        /// Gets the active adapters from dispatch
        /// </summary>
        /// <returns>a list of guids that describe the state of the active interfaces</returns>
        public string[] GetAdaptersActive()
        {
            string[] list = DispatchControl.GetActiveInterfaces();

            return list;
        }

        /// <summary>
        /// Only used by local nat, so only guid, gw mac, netbindingstate and replyable status need to be filled
        /// in.  Note that the local backend sets netbiningstate and replyable based on RADIO_BUTTON, so the
        /// local backend needs to set this matching DElV_AUTO_CONFIG etc
        /// </summary>
        /// <returns>A list of interfaceretdata</returns>
        public DispatchControl.InterfaceConfigRetData[] GetAdaptersConfigured()
        {
            return DispatchControl.GetConfiguredInterfaces();
        }

        public DispatchControl.StatsSlice[] GetAdapterStats(int statsNewerThan)
        {
            return StatsProvider.GetFilter().GetAdapterStats(statsNewerThan);
        }

        public DispatchControl.InterfaceBwRetData[] GetAdaptersBwConfigured()
        {
            return DispatchControl.GetConfiguredBandwidthInterfaces();
        }

        public DispatchControl.UsageLimitStruct[] GetUserDefinedUsageLimits()
        {
            return DispatchControl.GetUserDefinedUsageLimits();
        }

		/* The following distinctions are made here:

		Auto on --> {client,local} aggregation requires error
		client and local enable calls return the same error string when
		auto is selected.
		*/
        public string EnableClientAggregation()
        {
            // Feature 3 gates client aggregation, 2 local, 4 auto, 5 interface state, 6 usage, 7
            // application filters, 8 metrics, 9 DNS override and 10 user bandwidth.
            if (!LicenseAllow(3))
                return msg_not_lic;

            if (ClientCheck.HasActiveNetworkInterface())
                return msg_lic_expire;

            // Both conditions must hold: natting alone, or bridged mode without natting, does not
            // block this.
            if (NatControl.IsNatting() && NatControl.IsModeBridged())
                return msg_noncap;

            // Client aggregation cannot be switched on while automatic dispatch is selected.
            if (DispatchControl.ShouldDispatchAuto())
                return msg_auto;

            DispatchControl.EnableClientAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }

        public string DisableClientAggregation()
        {
            DispatchControl.DisableClientAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }
        public string EnableLocalAggregation()
        {
            if (!LicenseAllow(2))
                return msg_not_lic;

            if (ClientCheck.HasActiveNetworkInterface())
                return msg_lic_expire;

            if (NatControl.IsNatting() && NatControl.IsModeBridged())
                return msg_noncap;
            // Local aggregation cannot be switched on while automatic dispatch is selected.
            if (DispatchControl.ShouldDispatchAuto())
                return msg_auto;
            DispatchControl.EnableLocalAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }

        public string DisableLocalAggregation()
        {
            // Refused while automatic dispatch is selected, so the local flag is not changed under
            // it.
            if (DispatchControl.ShouldDispatchAuto())
                return msg_not_auto;

            DispatchControl.DisableLocalAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }

        public string EnableAutoAggregation()
        {
            if (!LicenseAllow(4))
                return msg_not_lic;

            if (ClientCheck.HasActiveNetworkInterface())
                return msg_lic_expire;

            // Client and local are switched off before auto is switched on, so neither explicit
            // mode stays on alongside auto.
            DispatchControl.DisableClientAggregation();
            DispatchControl.DisableLocalAggregation();
            DispatchControl.EnableAutoAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }

        public string DisableAutoAggregation()
        {
            DispatchControl.DisableAutoAggregation();
            SettingsStore.SaveSettings();
            return String.Empty;
        }

        public bool SetDispatchInterfaceState(string guid, string gwmac, DispatchControl.DispatchConfigState state)
        {
			// Returns false both when the feature is not licensed and when dispatch rejects the
			// change.
			if (!LicenseAllow(5))
				return false;

            // The gateway MAC must be six colon-separated hex fields, e.g. "00:1A:2B:3C:4D:5E"
            // gives {0x00,0x1A,0x2B,0x3C,0x4D,0x5E}. Fewer fields throw IndexOutOfRangeException,
            // and a non-hex field throws FormatException. Fields past the sixth are ignored. The
            // same parsing is repeated in the calls below.
            byte[] gw = new byte[6];
            string[] gwsplit = gwmac.Split(':');

            for (int i = 0; i < 6; i++)
            {
                gw[i] = byte.Parse(gwsplit[i], NumberStyles.AllowHexSpecifier);
            }

			// DEL_UNCHANGED_IP is stored as DEL_AUTO_CONFIG; every other state passes through
			// unchanged.
			bool answer = DispatchControl.SetDispatchInterfaceState(guid, gw, (state == DispatchControl.DispatchConfigState.DEL_UNCHANGED_IP ? DispatchControl.DispatchConfigState.DEL_AUTO_CONFIG : state));

			// Settings are saved only when dispatch reports the change was applied.
			if (answer)
			   SettingsStore.SaveSettings();

			return answer;
        }

        public bool ClearDispatchInterfaceState()
        {
            if (!LicenseAllow(5))
                return false;

            bool answer = DispatchControl.ClearDispatchInterfaceStates();
            if (answer)
                SettingsStore.SaveSettings();

            return answer;
        }

        /// <summary>
        /// Checks if metric device latency is enabled
        /// </summary>
        /// <returns>Whether the device latency feature is enabled</returns>
        public bool GetMetricLatencyEnabled()
        {
            return DispatchControl.GetMetricLatencyEnabled();
        }

        /// <summary>
        /// Sets whether metric device latency is enabled, pings hosts to test latency
        /// </summary>
        /// <param name="enabled">Enabled or not enabled</param>
        public void SetMetricLatencyEnabled(bool enabled)
        {
            if (!LicenseAllow(8))
                return;

            log.Debug("In SetMetricLatencyEnabled");
            DispatchControl.SetMetricLatencyEnabled(enabled);
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Checks if metric link reliability is enabled
        /// </summary>
        /// <returns>Whether the link reliability feature is enabled</returns>
        public bool GetMetricReliabilityEnabled()
        {
            return DispatchControl.GetMetricReliabilityEnabled();
        }

        /// <summary>
        /// Sets whether metric link reliability is enabled, pings hosts to test reliability (packet loss)
        /// </summary>
        /// <param name="enabled">Enabled or not enabled</param>
        public void SetMetricReliabilityEnabled(bool enabled)
        {
            if (!LicenseAllow(8))
                return;

            DispatchControl.SetMetricReliabilityEnabled(enabled);
            SettingsStore.SaveSettings();
        }

        public void reportDispatchEvent(String strFeature, String strEvent, int value)
        {
            Reporter.GetDefaultReporter().ReportDispatchEvent(strFeature, strEvent, value);
        }

        public void reportDispatchEvent(String strFeature, String strEvent)
        {
            Reporter.GetDefaultReporter().ReportDispatchEvent(strFeature, strEvent, null);
        }

        public void reportDispatchPage(String strPath, String strFeature, String strEvent)
        {
            Reporter.GetDefaultReporter().ReportDispatchPage(strPath, strFeature, strEvent);
        }

        public void reportDispatchPagePath(String strPath)
        {
            Reporter.GetDefaultReporter().ReportDispatchPage(strPath);
        }

        /// <summary>
        /// Gets the type of bandwidth used for the metric.  If Automatic, then
        /// uses measured bandwidth, otherwise uses a user-defined value.
        /// </summary>
        /// <returns>Bandwidth type used</returns>
        public DispatchControl.MetricBandwidthType GetMetricBandwidthType()
        {
            return DispatchControl.GetMetricBandwidthType();
        }

        /// <summary>
        /// Sets the bandwidth metric choice.  If Automatic, then uses measured bandwidth,
        /// otherwise uses a user-defined value.  Tests bandwidth before using it.
        /// </summary>
        /// <param name="type">Type of bandwidth to test and use</param>
        public void SetMetricBandwidthType(DispatchControl.MetricBandwidthType type)
        {
            if (!LicenseAllow(8))
                return;

            DispatchControl.SetMetricBandwidthType(type);
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Gets the connection method (prefer wifi, prefer wired, equal).
        /// Affects all metric-based dispatching decisions (local and client).
        /// </summary>
        /// <returns>The metric selection method used</returns>
        public DispatchControl.SelectionMethod GetMetricSelectionMethod()
        {
            return DispatchControl.GetMetricSelectionMethod();
        }

        /// <summary>
        /// Sets the selection method for how to handle wifi and wired connections --
        /// prefer one above the other, or try to distribute equally.  Affects
        /// all metric-based dispatching decisions (local and client).
        /// </summary>
        /// <param name="method">Active selection method</param>
        public void SetMetricSelectionMethod(DispatchControl.SelectionMethod method)
        {
            if (!LicenseAllow(8))
                return;

            DispatchControl.SetMetricSelectionMethod(method);
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Collects and returns all of the metric settings in a single call
        /// </summary>
        /// <returns>All metric settings</returns>
        public MetricSettings GetAllMetricSettings()
        {
            // Each getter is called separately, so the values come from separate reads rather than
            // from one snapshot.
            return new MetricSettings
            {
                // metrics
                metricLatencyEnabled = GetMetricLatencyEnabled(),
                metricReliabilityEnabled = GetMetricReliabilityEnabled(),
                metricBandwidthType = GetMetricBandwidthType(),
                metricSelectionMethod = GetMetricSelectionMethod(),
                // dns
                DnsOverrideEnabled = GetDnsServerOverride(),
                DnsOverrideAddress = GetDnsServerAddress(),
                DnsOverrideSelectionMethod = GetDnsServerOverrideSelectionMethod(),
                // rest
                SecureConnectionGrouping = GetSecureConnectionGrouping(),
                ShouldDispatchAuto = ShouldDispatchAuto()
            };
        }

        /// <summary>
        /// Gets an interface's average ping latency (in milliseconds)
        /// </summary>
        /// <param name="guid">Interface guid</param>
        /// <returns>Average ping latency, in ms</returns>
        public double GetLatency(string guid)
        {
            return DispatchControl.GetLatency(guid);
        }

        /// <summary>
        /// Gets an interface's ping reliability (percentage of pings sent vs received)
        /// </summary>
        /// <param name="guid">Interface guid</param>
        /// <returns>Ping reliability (percentage of pings sent vs received)</returns>
        public double GetReliability(string guid)
        {
            return DispatchControl.GetReliability(guid);
        }

        /// <summary>
        /// Gets a specific device's dispatch config state
        /// </summary>
        /// <returns>config state</returns>
        public DispatchControl.DispatchConfigState GetDispatchInterfaceState(string guid, string gwmac)
        {
            // Read-only lookup, so no licence check; the MAC format rule matches
            // SetDispatchInterfaceState.
            var gw = new Byte[6];
            string[] gwsplit = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwsplit[i], NumberStyles.AllowHexSpecifier);
            }

            return DispatchControl.GetDispatchInterfaceState(guid, gw);
        }

        /// <summary>
        /// Collects and returns all of the dispatch information in a single call
        /// </summary>
        /// <returns>dispatch settings</returns>
        public DispatchInfo GetAllDispatchInfo()
        {
            // The outer catch covers only the construction of DispatchInfo, so null is returned
            // only if that fails.
            try
            {
                DispatchInfo data = new DispatchInfo();

                // If any getter throws, the error is logged and data is still returned. Fields set
                // before the failure keep their values, and the rest stay at false, 0 or null.
                try
                {
                    data.IsTrackingEnabled = GetTrackingInfo();

                    data.IsDispatchingClient = IsDispatchingClient();
                    data.IsDispatchingLocal = IsDispatchingLocal();
                    data.ShouldDispatchClient = ShouldDispatchClient();
                    data.ShouldDispatchLocal = ShouldDispatchLocal();
                    data.ShouldDispatchAuto = ShouldDispatchAuto();
                    data.LicenseState = LicenseState();
                    data.Allowed = LicenseGetAllowed();
                    data.usageLimits = GetUserDefinedUsageLimits();
                    data.userDefinedBandwidth = GetAdaptersBwConfigured();
                    // Recommended only when override is off and the resolver reports being
                    // offline.
                    data.DnsOverrideRecommended = GetDnsServerOverride() == false && HostResolver.IsOffline();
                    data.ClientSecondsSinceStart = DispatchControl.GetClientSecondsSinceStart();
                    data.LocalSecondsSinceStart = DispatchControl.GetLocalSecondsSinceStart();
                    uint maybeLimit = 0;
                    // A missing or non-numeric setting leaves AutoOffLimit at 0.
                    uint.TryParse(SettingsRepository.Controller.Instance.Get("Dispatch", "AutoOffLimit"), out maybeLimit);
                    data.AutoOffLimit = maybeLimit;
                }

                catch (Exception e)
                {
                    log.Error("Error retrieving all dispatch information", e);
                }
                return data;
            }
            catch (Exception e)
            {
                log.Error("Error crap", e);
            }

            return null;
        }

        /// <summary>
        /// Sets the bandwidth for the specified interface (overrides automatic bandwidth measurements).
        /// </summary>
        /// <param name="guid">>GUID of interface</param>
        /// <param name="gwmac">Gateway mac of interface</param>
        /// <param name="bandwidth">Bandwidth to use as metric during bandwidth selection</param>
        /// <returns>Whether the bandwidth was set</returns>
        public bool SetBandwidthMetric(string guid, string gwmac, int bandwidth)
        {
            if (!LicenseAllow(10))
            {
                return false;
            }

            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }
            log.Debug("In SetBandwidthMetric guid=" + guid + " bw=" + bandwidth);

            // Overrides measured bandwidth for this interface; saved only when dispatch accepts
            // it.
            bool ret = DispatchControl.SetBandwidthMetric(guid, gw, bandwidth);
            if (ret)
            {
                SettingsStore.SaveSettings();
            }

            return ret;
        }

        /// <summary>
        /// Checks if the specified interface is using a user defined metric for bandwidth
        /// </summary>
        /// <param name="guid">Guid of interface</param>
        /// <param name="gwmac">Gateway mac of interface</param>
        /// <returns>True if user defined bandiwth, otherwise false</returns>
        public bool GetIsSetUserDefined(string guid, string gwmac)
        {
            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }

            bool ret = DispatchControl.GetIsSetUserDefined(guid, gw);
            log.Debug("GetIsSetUserDefined guid=" + guid + " ret=" + ret.ToString());

            return ret;
        }

        /// <summary>
        /// Gets the user defined bandwidth for an interface, if possible
        /// </summary>
        /// <param name="guid">Interface guid</param>
        /// <param name="gwmac">Interface gateway mac</param>
        /// <returns>the interface bandwidth</returns>
        public int GetUserDefinedBandwidth(string guid, string gwmac)
        {
            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }


            double ret = DispatchControl.GetUserDefinedBandwidth(guid, gw);
            log.Debug("GetUserDefinedBandwidth guid=" + guid + " ret=" + ret);

            // The value is truncated toward zero, e.g. 12.9 becomes 12.
            return (int)ret;
        }

        /// <summary>
        /// Retests bandwidth for the specified interface.
        /// </summary>
        /// <param name="adapterGuid">interface guid</param>
        public void RetestBandwidth(string adapterGuid)
        {
            DispatchControl.RetestBandwidth(adapterGuid);
        }

        /// <summary>
        /// Enable or disable overriding DNS server
        /// </summary>
        /// <param name="enable"></param>
        public void SetDnsServerOverride(bool enable)
        {
            if (!LicenseAllow(9))
                return;

            DispatchControl.SetDnsServerOverride(enable);
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Get whether DNS server override is enabled
        /// </summary>
        public bool GetDnsServerOverride()
        {
            return DispatchControl.GetDnsServerOverride();
        }

        /// <summary>
        /// Set the alternate DNS server address
        /// </summary>
        /// <param name="ipAddress">IP address of the server</param>
        public void SetDnsServerAddress(string ipAddress)
        {
            if (!LicenseAllow(9))
                return;

            // The dotted address string is converted to the numeric form dispatch stores;
            // GetDnsServerAddress converts it back.
            DispatchControl.SetDnsServerAddress(IpFunctions.IpStringToUlong(ipAddress));
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Get the DNS server currently being overridden
        /// </summary>
        /// <returns>IP address of the server (empty string if not set)</returns>
        public string GetDnsServerAddress()
        {
            return IpFunctions.UlongToIpString(DispatchControl.GetDnsServerAddress());
        }

        /// <summary>
        /// Sets the DNS server override selection method
        /// May be set to internet sharing (empty guid) or a specific interface guid
        /// </summary>
        /// <param name="interfaceGuidOrMode"></param>
        public void SetDnsServerOverrideSelectionMethod(string interfaceGuidOrMode)
        {
            if (!LicenseAllow(9))
                return;
            
            // An empty guid selects internet sharing; any other value is taken as an interface
            // guid.
            DispatchControl.SetDnsServerOverrideSelectionMethod(interfaceGuidOrMode);
            SettingsStore.SaveSettings();
        }

        /// <summary>
        /// Gets the DNS server override selection method
        /// May be internet sharing (empty guid) or a specific interface guid
        /// </summary>
        public string GetDnsServerOverrideSelectionMethod()
        {
            return DispatchControl.GetDnsServerOverrideSelectionMethodString();
        }

        /// <summary>
        /// Sets the user defined usage limit of the specific interface
        /// </summary>
        /// <param name="guid">Interface guid</param>
        /// <param name="gwmac">Interface gateway mac</param>
        /// <param name="value">Value in MB to apply on the specific day of the month</param>
        /// <param name="day">Day of the month to reset usage (1-31)</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool SetUserDefinedUsageLimit(string guid, string gwmac, int value, int day)
        {
            if (!LicenseAllow(6))
                return false;

            // The given value is multiplied by 1024 before being passed on, e.g. 500 becomes
            // 512000.
            ulong value_in_bytes = ((ulong)value) * 1024; // 1 MB = 1024 KB
            // The day is passed through as given; the 1-31 range is not checked in this method.
            uint day_in_uint = (uint)day;
            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }

            log.Debug("In SetUserDefinedUsageLimit guid=" + guid + " value=" + value_in_bytes);
            return DispatchControl.SetUserDefinedUsageLimit(guid,gw,value_in_bytes,day_in_uint);
        }

        /// <summary>
        /// Resets the network usage of the specific interface
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="gwmac"></param>
        public void ResetNetworkUsage(string guid, string gwmac)
        {
            if (!LicenseAllow(6))
                return;

            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }

            log.Debug("Resetting network usage for guid: " + guid);
            DispatchControl.DispatchResetNetworkUsage(guid, gw);
        }

        /// <summary>
        /// Sets the network usage of specific interface
        /// </summary>
        /// <param name="guid">Interface guid</param>
        /// <param name="gwmac">Interface gateway mac</param>
        /// <param name="usageUp">Usage in MB to apply up connection</param>
        /// <param name="usageDown">Usage in MB to apply down connection</param>
        public void SetNetworkUsage(string guid, string gwmac, int usageUp, int usageDown)
        {
            if (!LicenseAllow(6))
                return;

            // Both directions are scaled by 1024 in the same way as SetUserDefinedUsageLimit, e.g.
            // 3 becomes 3072.
            ulong value_up = ((ulong)usageUp) * 1024;
            ulong value_down = ((ulong)usageDown) * 1024;
            var gw = new Byte[6];
            string[] gwraw = gwmac.Split(':');
            for (int i = 0; i < 6; i++)
            {
                gw[i] = Byte.Parse(gwraw[i], NumberStyles.AllowHexSpecifier);
            }

            log.Debug("In SetNetworkUsage guid=" + guid + " up=" + value_up + " down=" + value_down);
            DispatchControl.DispatchSetNetworkUsage(guid, gw, value_up, value_down);
        }

        /// <summary>
        /// Determines whether a path is in Ixledor install directory.  Used to filter paths.
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <returns>True if path overlaps Ixledor, false otherwise</returns>
        private bool PathIsOverlappingInstall(string path)
        {
            // Comparison is case-insensitive because both sides are lowercased. It is a prefix
            // match, so any file below one of the four install directories counts.
            if (path.ToLower().StartsWith(Directories.Install(BuildInfo.ProductName).ToLower()))
            {
                return true;
            }
            // for installs on another drive (installed on e:, but plugin connects to downloaded c:)
            else if (path.ToLower().StartsWith(Directories.Install(@"Ixledor").ToLower()))
            {
                return true;
            }
            // for legacy (product changes), to cover IxledorDispatch case
            else if (path.ToLower().StartsWith(Directories.Install(@"Dispatch").ToLower()))
            {
                return true;
            }
            // for legacy (product changes), to cover users who reinstall or update but did customizations to the branding file
            else if (path.ToLower().StartsWith(Directories.Install(@"Speedify").ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the dispatch application data - for displaying in a list, applies filter to application executable values
        /// </summary>
        /// <returns>Dispatch application data, filtered for application exe paths</returns>
        public DispatchControl.dispatchApplicationExtended[] GetDispatchApplicationData()
        {
            // Entries under any install directory are left out, matching the calls below that
            // ignore such paths.
            DispatchControl.dispatchApplicationExtended[] temp = DispatchControl.GetDispatchApplicationData();
            List<DispatchControl.dispatchApplicationExtended> filteredlist = new List<DispatchControl.dispatchApplicationExtended>();

            foreach (DispatchControl.dispatchApplicationExtended ex in temp)
            {
                if (!PathIsOverlappingInstall(ex.appName))
                {
                    filteredlist.Add(ex);
                }
            }

            return filteredlist.ToArray();
        }

        /// <summary>
        /// Add an application aggregation filter
        /// </summary>
        /// <param name="appPath">Filter name (executable path)</param>
        /// <param name="selectionMode">Mode of aggregation connection</param>
        /// <param name="interfaceGuid">When selection mode is specific or only, interface guid to target</param>
        public void AddApplicationFilter(string appPath, DispatchControl.PathSelector selectionMode, string interfaceGuid)
        {
            if (!LicenseAllow(7))
                return;

            // Paths inside an install directory are ignored silently, with no filter added and
            // nothing reset.
            if (!PathIsOverlappingInstall(appPath))
            {
                DispatchControl.AddApplicationFilter(appPath, (int)selectionMode, interfaceGuid);
                // Existing connections are reset after the rule is stored so they reconnect under
                // the new rule. Blacklist and whitelist reset on every interface, and path-only
                // resets only on the target interface.
                if (selectionMode == DispatchControl.PathSelector.BLACKLIST || selectionMode == DispatchControl.PathSelector.WHITELIST)
                {
                    ResetApplicationConnections(appPath);
                }
                else if (selectionMode == DispatchControl.PathSelector.PATHONLY)
                {
                    ResetApplicationConnectionsOn(appPath, interfaceGuid);
                }
                else if (selectionMode == DispatchControl.PathSelector.NOTPATH)
                {
                    // Not-path resets the application's connections on every active interface
                    // except the target one. Other selection modes reset nothing.
                    foreach (string guid in GetAdaptersActive())
                    {
                        // Compared with CompareGuidStrings rather than ==, so two spellings of the
                        // same guid are treated as the same interface.
                        if (!Comparators.CompareGuidStrings(guid, interfaceGuid))
                        {
                            ResetApplicationConnectionsOn(appPath, guid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Kill active application connections
        /// </summary>
        /// <param name="appPath"></param>
        public void ResetApplicationConnections(string appPath)
        {
            if (!LicenseAllow(7))
                return;

            if (!PathIsOverlappingInstall(appPath))
            {
                // Errors are logged and not rethrown, so the RPC caller gets no error back. The
                // same applies in the two reset calls below.
                try
                {
                    DispatchControl.ResetApplicationConnections(appPath);
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        /// <summary>
        /// Kill active application connections on a specific interface
        /// </summary>
        /// <param name="appPath"></param>
        /// <param name="interfaceGuid"></param>
        public void ResetApplicationConnectionsOn(string appPath, string interfaceGuid)
        {
            if (!LicenseAllow(7))
                return;

            if (!PathIsOverlappingInstall(appPath))
            {
                try
                {
                    DispatchControl.ResetApplicationConnectionsOn(appPath, interfaceGuid);
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        /// <summary>
        /// Resets the data usage for specific dispatch application
        /// </summary>
        /// <param name="appPath"></param>
        public void ResetApplicationUsage(string appPath)
        {
            if (!LicenseAllow(7))
                return;

            if (!PathIsOverlappingInstall(appPath))
            {
                try
                {
                    DispatchControl.ResetApplicationUsage(appPath);
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        /// <summary>
        /// Gets interface list for stats parser from dispatch (online or offline)
        /// </summary>
        public Ixledor.NAT.Dispatch.Stats.InterfaceData[] StatsGetInterfaceList()
        {
            return Ixledor.NAT.Dispatch.Stats.GetInterfaceList();
        }

        /// <summary>
        /// Gets all the dispatch application data, filtered
        /// </summary>
        public DispatchAppInfo GetDispatchApplicationInfoAll()
        {
            return new DispatchAppInfo
            {
                appData = GetDispatchApplicationData(),
                interfaceData = StatsGetInterfaceList()
            };
        }

        public string LicenseState()
        {
            return ProductCatalog.LoadFromResource().GetLicenseState();
        }

        public bool LicenseAllow(int feature)
        {
            // Uses the first entry whose Priority equals the feature number. If no entry matches,
            // the feature is treated as not allowed.
            ProductBase context = ProductCatalog.LoadFromResource();

            foreach (PrioritizedFilter entry in context.Products)
            {
                if (entry.Order == feature)
                {
                    return entry.Filter(context);
                }
            }

            return false;
        }

        public int[] LicenseGetAllowed()
        {
            var results = new List<int>();
            ProductBase context = ProductCatalog.LoadFromResource();

            // Every entry whose filter passes is listed, so a priority shared by several passing
            // entries appears more than once.
            foreach (PrioritizedFilter entry in context.Products)
            {
                if (entry.Filter(context))
                {
                    results.Add(entry.Order);
                }
            }

            return results.ToArray();
        }

        public void BreakSocketsOnGuid(string guid)
        {
            NatControl.BreakSocketsOnGuid(guid);
        }
        
        public uint GetMaxNumAdapters()
        {
            return DispatchControl.GetMaxActiveAdapters();
        }

        public ulong GetMaxCombinedBandwidth()
        {
            return DispatchControl.GetMaxCombinedBandwidth();
        }

        public StartupMode StartupResume()
        {
            // Converted through int in both directions, so StartupMode values must match the
            // numbers dispatch stores.
            return (StartupMode)(int)DispatchControl.GetStartupResume();
        }

        public void SetStartupResume(StartupMode resume)
        {
            DispatchControl.SetStartupResume((uint)(int)resume);
            SettingsStore.SaveSettings();
        }

        public void SetSecureConnectionGrouping(bool enable)
        {
            DispatchControl.SetSecureConnectionGrouping(enable);
            SettingsStore.SaveSettings();
        }

        public bool GetSecureConnectionGrouping()
        {
            return DispatchControl.GetSecureConnectionGrouping();
        }

    }
}
