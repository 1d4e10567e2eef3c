// Stand-in for the product's NAT driver library (a device): Dispatch, which spreads connections
// over several adapters. What the calls set is kept in memory and read back. No traffic passes
// through this stand-in, so nothing is measured: latency, reliability and the bandwidth reached
// read 0, and usage counts only what SetNetworkUsage sets. The adapters come from Interfaces;
// an adapter is active (used by Dispatch) when it has internet and is not set to NEVER. The
// applications Dispatch knows are those a filter was added for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixledor.NAT
{
	public static partial class DispatchControl
	{
		/// <summary>On the wire 0 = PRIMARY, 1 = SECONDARY, 2 = BACKUP, 3 = NEVER (the default of an adapter's data).</summary>
		public enum DispatchConfigState
		{
			DEL_AUTO_CONFIG = 0,
			NEVER = 3,
			DEL_NSUPPORTED = NEVER,
			DEL_UNCHANGED_IP = 4,
		}

		/// <summary>0 = upstream and downstream, 1 = downstream only.</summary>
		public enum MetricBandwidthType
		{
			AVAILABLE = 0,
		}

		/// <summary>0 = GEN2, 2 = RR, 4 = DOMINATE.</summary>
		public enum SelectionMethod
		{
			RANDOM = 0,
		}

		public enum PathSelector
		{
			BLACKLIST,
			WHITELIST,
			PATHONLY,
			NOTPATH,
		}

		public class StatsSlice
		{
			public int timeStamp;
			public string guid;
			public string gwMac;
			public ulong usageUp;
			public ulong usageDown;
			public double latency;
			public double reliability;
		}

		public class InterfaceConfigRetData
		{
			public string guid;
			public string gwMac;
			public DispatchConfigState state;
		}

		public class InterfaceBwRetData
		{
			public string guid;
			public string gwMac;
			public double bandwidth;
		}

		public class UsageLimitStruct
		{
			public string guid;
			public string gwMac;
			public ulong limit;
			public uint resetDay;
		}

		public class dispatchApplicationExtended
		{
			public string appName;
			public PathSelector selectionMode;
			public string interfaceGuid;
			public ulong usage;
		}

		private static readonly object sync = new object();
		private static bool local, client, auto, latencyEnabled, reliabilityEnabled, dnsOverride, secureGrouping;
		private static DateTime localSince, clientSince;
		private static MetricBandwidthType bandwidthType;
		private static SelectionMethod selectionMethod;
		private static ulong dnsAddress;
		private static string dnsSelectionMethod = string.Empty;
		private static uint startupResume, maxActive;
		private static readonly Dictionary<string, InterfaceConfigRetData> states = new Dictionary<string, InterfaceConfigRetData>();
		private static readonly Dictionary<string, InterfaceBwRetData> bandwidths = new Dictionary<string, InterfaceBwRetData>();
		private static readonly Dictionary<string, UsageLimitStruct> limits = new Dictionary<string, UsageLimitStruct>();
		private static readonly Dictionary<string, ulong[]> usage = new Dictionary<string, ulong[]>();
		private static readonly Dictionary<string, dispatchApplicationExtended> apps = new Dictionary<string, dispatchApplicationExtended>(StringComparer.OrdinalIgnoreCase);
		internal static int statsTime = 1;

		// Aggregation: auto dispatches all traffic.

		public static bool ShouldDispatchLocal() { lock (sync) return local; }
		public static bool ShouldDispatchClient() { lock (sync) return client; }
		public static bool ShouldDispatchAuto() { lock (sync) return auto; }
		public static bool IsDispatchingLocal() { lock (sync) return local || auto; }
		public static bool IsDispatchingClient() { lock (sync) return client || auto; }
		public static void EnableLocalAggregation() { lock (sync) { localSince = local || auto ? localSince : DateTime.Now; local = true; } }
		public static void DisableLocalAggregation() { lock (sync) local = false; }
		public static void EnableClientAggregation() { lock (sync) { clientSince = client || auto ? clientSince : DateTime.Now; client = true; } }
		public static void DisableClientAggregation() { lock (sync) client = false; }

		public static void EnableAutoAggregation()
		{
			lock (sync)
			{
				localSince = local || auto ? localSince : DateTime.Now;
				clientSince = client || auto ? clientSince : DateTime.Now;
				auto = true;
			}
		}

		public static void DisableAutoAggregation() { lock (sync) auto = false; }
		public static long GetLocalSecondsSinceStart() { lock (sync) return local || auto ? (long)(DateTime.Now - localSince).TotalSeconds : 0; }
		public static long GetClientSecondsSinceStart() { lock (sync) return client || auto ? (long)(DateTime.Now - clientSince).TotalSeconds : 0; }
		public static uint GetStartupResume() { lock (sync) return startupResume; }
		public static void SetStartupResume(uint mode) { lock (sync) startupResume = mode; }

		// Adapters, each known by its GUID and its gateway's MAC

		/// <summary>The GUIDs of the adapters with internet that are not set to NEVER.</summary>
		public static string[] GetActiveInterfaces()
		{
			lock (sync)
			{
				string[] active = Interfaces.GetInterfaceList(false)
					.Where(a => a.hasInternet && StateOf(a.Guid, a.GwMac) != DispatchConfigState.NEVER)
					.Select(a => a.Guid).ToArray();
				maxActive = Math.Max(maxActive, (uint)active.Length);
				return active;
			}
		}

		public static uint GetMaxActiveAdapters() { GetActiveInterfaces(); lock (sync) return maxActive; }
		public static ulong GetMaxCombinedBandwidth() { return 0; }

		public static bool SetDispatchInterfaceState(string guid, byte[] gwMac, DispatchConfigState state)
		{
			lock (sync) states[Key(guid, gwMac)] = new InterfaceConfigRetData { guid = guid, gwMac = Mac(gwMac), state = state };
			return true;
		}

		public static DispatchConfigState GetDispatchInterfaceState(string guid, byte[] gwMac)
		{
			lock (sync) return StateOf(guid, Mac(gwMac));
		}

		public static bool ClearDispatchInterfaceStates()
		{
			lock (sync) states.Clear();
			return true;
		}

		public static InterfaceConfigRetData[] GetConfiguredInterfaces() { lock (sync) return states.Values.ToArray(); }

		// Metrics

		public static bool GetMetricLatencyEnabled() { lock (sync) return latencyEnabled; }
		public static void SetMetricLatencyEnabled(bool enabled) { lock (sync) latencyEnabled = enabled; }
		public static bool GetMetricReliabilityEnabled() { lock (sync) return reliabilityEnabled; }
		public static void SetMetricReliabilityEnabled(bool enabled) { lock (sync) reliabilityEnabled = enabled; }
		public static MetricBandwidthType GetMetricBandwidthType() { lock (sync) return bandwidthType; }
		public static void SetMetricBandwidthType(MetricBandwidthType type) { lock (sync) bandwidthType = type; }
		public static SelectionMethod GetMetricSelectionMethod() { lock (sync) return selectionMethod; }
		public static void SetMetricSelectionMethod(SelectionMethod method) { lock (sync) selectionMethod = method; }
		public static double GetLatency(string guid) { return 0; }
		public static double GetReliability(string guid) { return 0; }

		// Bandwidth set by the user, in bps

		public static bool SetBandwidthMetric(string guid, byte[] gwMac, int bandwidth)
		{
			lock (sync) bandwidths[Key(guid, gwMac)] = new InterfaceBwRetData { guid = guid, gwMac = Mac(gwMac), bandwidth = bandwidth };
			return true;
		}

		public static bool GetIsSetUserDefined(string guid, byte[] gwMac) { lock (sync) return bandwidths.ContainsKey(Key(guid, gwMac)); }

		public static double GetUserDefinedBandwidth(string guid, byte[] gwMac)
		{
			InterfaceBwRetData value;
			lock (sync) return bandwidths.TryGetValue(Key(guid, gwMac), out value) ? value.bandwidth : 0;
		}

		public static InterfaceBwRetData[] GetConfiguredBandwidthInterfaces() { lock (sync) return bandwidths.Values.ToArray(); }

		public static void RetestBandwidth(string guid)
		{
		}

		// Usage, in bytes

		public static bool SetUserDefinedUsageLimit(string guid, byte[] gwMac, ulong limit, uint resetDay)
		{
			lock (sync) limits[Key(guid, gwMac)] = new UsageLimitStruct { guid = guid, gwMac = Mac(gwMac), limit = limit, resetDay = resetDay };
			return true;
		}

		public static UsageLimitStruct[] GetUserDefinedUsageLimits() { lock (sync) return limits.Values.ToArray(); }

		public static void DispatchSetNetworkUsage(string guid, byte[] gwMac, ulong up, ulong down)
		{
			lock (sync)
			{
				usage[Key(guid, gwMac)] = new[] { up, down };
				statsTime++;
			}
		}

		public static void DispatchResetNetworkUsage(string guid, byte[] gwMac) { DispatchSetNetworkUsage(guid, gwMac, 0, 0); }

		internal static ulong[] UsageOf(string guid, string gwMac)
		{
			ulong[] value;
			lock (sync) return usage.TryGetValue(Key(guid, gwMac), out value) ? value : new ulong[2];
		}

		// DNS override

		public static bool GetDnsServerOverride() { lock (sync) return dnsOverride; }
		public static void SetDnsServerOverride(bool enabled) { lock (sync) dnsOverride = enabled; }
		public static ulong GetDnsServerAddress() { lock (sync) return dnsAddress; }
		public static void SetDnsServerAddress(ulong address) { lock (sync) dnsAddress = address; }
		public static string GetDnsServerOverrideSelectionMethodString() { lock (sync) return dnsSelectionMethod; }
		public static void SetDnsServerOverrideSelectionMethod(string guidOrMode) { lock (sync) dnsSelectionMethod = guidOrMode ?? string.Empty; }
		public static bool GetSecureConnectionGrouping() { lock (sync) return secureGrouping; }
		public static void SetSecureConnectionGrouping(bool enabled) { lock (sync) secureGrouping = enabled; }

		// Applications, by path; no connections pass here, so there are none to reset

		public static dispatchApplicationExtended[] GetDispatchApplicationData() { lock (sync) return apps.Values.ToArray(); }

		public static void AddApplicationFilter(string path, int mode, string guid)
		{
			lock (sync)
			{
				dispatchApplicationExtended app;
				if (!apps.TryGetValue(path, out app))
				{
					apps[path] = app = new dispatchApplicationExtended { appName = path };
				}
				app.selectionMode = (PathSelector)mode;
				app.interfaceGuid = guid;
			}
		}

		public static void ResetApplicationConnections(string path)
		{
		}

		public static void ResetApplicationConnectionsOn(string path, string guid)
		{
		}

		public static void ResetApplicationUsage(string path)
		{
			lock (sync)
			{
				dispatchApplicationExtended app;
				if (apps.TryGetValue(path, out app))
				{
					app.usage = 0;
				}
			}
		}

		private static DispatchConfigState StateOf(string guid, string gwMac)
		{
			InterfaceConfigRetData value;
			return states.TryGetValue(Key(guid, gwMac), out value) ? value.state : DispatchConfigState.DEL_AUTO_CONFIG;
		}

		private static string Key(string guid, byte[] gwMac)
		{
			return Key(guid, Mac(gwMac));
		}

		private static string Key(string guid, string gwMac)
		{
			return (guid ?? string.Empty).Trim('{', '}').ToLowerInvariant() + "/" + (gwMac ?? string.Empty).ToLowerInvariant();
		}

		private static string Mac(byte[] gwMac)
		{
			return string.Join(":", gwMac.Select(b => b.ToString("x2")));
		}
	}
}
