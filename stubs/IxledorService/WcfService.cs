// Stand-in for the product's Windows service: the IxledorWCF operations over in-memory state that
// the calls change. Starting and stopping take a moment, as sharing would, so the status passes
// through STARTING and STOPPING.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Ixledor;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using ActionType = Ixledor.NAT.GamingMode.ActionType;
using InterfaceType = Ixledor.NAT.Interfaces.InterfaceType;

namespace IxledorService
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	internal sealed class WcfService : IxledorWCF
	{
		private const int TransitionMs = 1000;
		private const uint ErrorCode = 0xCF400001u;

		private readonly object sync = new object();
		private readonly List<IxledorNOWClientData> clients;
		private readonly InterfaceData[] adapters;
		private readonly Timer transition;

		// Sharing
		private SharingStatus status = SharingStatus.STOPPED;
		private DateTime runningSince;
		private ActionResult lastResult = new ActionResult { res = true };
		private HotspotSettings settings = new HotspotSettings { ssid = string.Empty, password = string.Empty, internetGuid = string.Empty, currentAPGuid = string.Empty };

		// Settings
		private string ipRange = string.Empty;
		private string dnsServers = string.Empty;
		private uint startupResume;
		private bool lowDataHotspot, ipv6Routed, ipv6Bridge, stealthMode, upnpServer, ipv4Forward, allowWidi, adBlocking;
		private PausePolicy pausePolicy;
		private PowerManagementState powerManagement;
		private AdapterPowerManagementState adapterPowerManagement;
		private ClientAccessRights defaultAccess = new ClientAccessRights { Internet = true, Local = true };

		public WcfService(IEnumerable<string[]> clientLines, IEnumerable<string[]> adapterLines)
		{
			clients = clientLines.Select(f => new IxledorNOWClientData
			{
				MacString = f[0],
				IP = f[1],
				hostname = f[2],
				displayName = string.Empty,
				state = (ClientState)Enum.Parse(typeof(ClientState), f[3], true),
				StaticIP = string.Empty,
				accessRights = new ClientAccessRights { Internet = defaultAccess.Internet, Local = defaultAccess.Local },
				dateconnected = DateTime.Now,
				datefirstseen = DateTime.Now,
				SpeedKbpsDownload = Number(f, 4),
				SpeedKbpsUpload = Number(f, 5),
				UsageBytesDownload = Number(f, 6),
				UsageBytesUpload = Number(f, 7),
			}).ToList();
			adapters = adapterLines.Select((f, i) => new InterfaceData
			{
				Guid = f[0],
				Name = f[1],
				Type = (InterfaceType)Enum.Parse(typeof(InterfaceType), f[2], true),
				hasInternet = f[3] == "1",
				Mac = f.Length > 4 ? f[4] : "00:00:00:00:00:00",
				Ip = f.Length > 5 ? f[5] : string.Empty,
				Index = (uint)i + 1,
				SupportedModes = f.Skip(7).SelectMany(m => m.Split(',')).Select(m => new SharingMode { mode = (SharingType)Enum.Parse(typeof(SharingType), m, true) }).ToArray(),
			}).ToArray();
			transition = new Timer(Transition);
		}

		// Sharing: start, stop, reload and status

		public SharingStatus GetStatus() { lock (sync) return status; }

		public ActionResult GetLastResult() { lock (sync) return lastResult; }

		public ActionResult Start()
		{
			lock (sync)
			{
				if (status != SharingStatus.STOPPED)
				{
					return Error("Sharing is already " + status);
				}
				return Begin(SharingStatus.STARTING);
			}
		}

		public ActionResult StartWith(HotspotSettings newSettings)
		{
			lock (sync)
			{
				if (status != SharingStatus.STOPPED)
				{
					return Error("Sharing is already " + status);
				}
				settings = newSettings;
				return Begin(SharingStatus.STARTING);
			}
		}

		public ActionResult ReloadWith(HotspotSettings newSettings)
		{
			lock (sync)
			{
				settings = newSettings;
				return status == SharingStatus.SHARING ? Begin(SharingStatus.UPDATING) : new ActionResult { res = true };
			}
		}

		public ActionResult Stop()
		{
			lock (sync)
			{
				if (status == SharingStatus.STOPPED)
				{
					return Error("Sharing is not running");
				}
				return Begin(SharingStatus.STOPPING);
			}
		}

		private ActionResult Begin(SharingStatus next)
		{
			status = next;
			lastResult = new ActionResult { res = true };
			transition.Change(TransitionMs, Timeout.Infinite);
			return lastResult;
		}

		private void Transition(object unused)
		{
			lock (sync)
			{
				if (status == SharingStatus.STOPPING)
				{
					ServerPluginHost.Current?.Shutdown();
					status = SharingStatus.STOPPED;
				}
				else if (status == SharingStatus.STARTING && ServerPluginHost.Current?.Startup(Upstream()?.hasInternet == true) is string failed)
				{
					status = SharingStatus.STOPPED;
					lastResult = Error(failed);
				}
				else if (status == SharingStatus.STARTING || status == SharingStatus.UPDATING)
				{
					runningSince = status == SharingStatus.STARTING ? DateTime.Now : runningSince;
					status = SharingStatus.SHARING;
				}
			}
		}

		public IxledorState GetState()
		{
			lock (sync)
			{
				return new IxledorState { data = settings, interfaceList = adapters, repeatableNetworks = new WindowsSavedProfilesClonableProfile[0] };
			}
		}

		public IxledorInfo GetInfo()
		{
			lock (sync)
			{
				bool running = status == SharingStatus.SHARING;
				return new IxledorInfo
				{
					upTime = running ? (DateTime.Now - runningSince).Ticks : 0,
					upstreamInterface = Upstream(),
					repeatedNetwork = settings.currentAPMode.mode == SharingType.REPEATER ? settings.repeatedProfile : string.Empty,
					hostName = Dns.GetHostName(),
					ip = ipRange,
				};
			}
		}

		/// <summary>The adapter the settings share, else the first one with internet.</summary>
		private InterfaceData Upstream()
		{
			return adapters.FirstOrDefault(a => string.Equals(a.Guid, settings.internetGuid, StringComparison.OrdinalIgnoreCase))
				?? adapters.FirstOrDefault(a => a.hasInternet);
		}

		// Settings

		public string GetIPRange() { lock (sync) return ipRange; }

		/// <summary>The range is named by the hotspot's own address; empty sets the default.</summary>
		public ActionResult SetIPRange(string range)
		{
			lock (sync)
			{
				if (range.Length > 0 && !IsIpv4(range))
				{
					return Error("Not an IPv4 address: " + range);
				}
				ipRange = range;
				return new ActionResult { res = true };
			}
		}

		public uint GetStartupResume() { lock (sync) return startupResume; }
		public void SetStartupResume(uint mode) { lock (sync) startupResume = mode; }
		public string GetDnsServers() { lock (sync) return dnsServers; }
		public void SetDnsServers(string servers) { lock (sync) dnsServers = servers ?? string.Empty; }

		public DnsStatus GetDnsStatus()
		{
			lock (sync)
			{
				bool running = status == SharingStatus.SHARING;
				return new DnsStatus
				{
					Running = running,
					Checking = false,
					Chosen = dnsServers,
					InEffect = running ? dnsServers : string.Empty,
					NotResponding = string.Empty,
					Origin = dnsServers.Length > 0 ? "settings" : "upstream",
				};
			}
		}

		public bool GetLowDataHotspot() { lock (sync) return lowDataHotspot; }
		public void SetLowDataHotspot(bool enabled) { lock (sync) lowDataHotspot = enabled; }
		public bool GetEnableIpv6Routed() { lock (sync) return ipv6Routed; }
		public void SetEnableIpv6Routed(bool enabled) { lock (sync) ipv6Routed = enabled; }
		public bool GetEnableIpv6Bridge() { lock (sync) return ipv6Bridge; }
		public void SetEnableIpv6Bridge(bool enabled) { lock (sync) ipv6Bridge = enabled; }

		/// <summary>
		/// Empty until the bridge runs; then ":running;", the bridged adapter's name, ";" and the
		/// adapter as JSON, the form 012's StatusFormatter reads.
		/// </summary>
		public string GetIpv6BridgeStatus()
		{
			lock (sync)
			{
				InterfaceData upstream = Upstream();
				return ipv6Bridge && status == SharingStatus.SHARING ? ":running;" + (upstream == null ? ";" : upstream.Name + ";" + Json(upstream)) : string.Empty;
			}
		}

		public bool GetStealthMode() { lock (sync) return stealthMode; }
		public void SetStealthMode(bool enabled) { lock (sync) stealthMode = enabled; }
		public bool GetUPnPServer() { lock (sync) return upnpServer; }
		public void SetUseUPnPServer(bool enabled) { lock (sync) upnpServer = enabled; }
		public PausePolicy GetPausePolicy() { lock (sync) return pausePolicy; }
		public void SetPausePolicy(PausePolicy policy) { lock (sync) pausePolicy = policy; }
		public PowerManagementState GetPowerManagement() { lock (sync) return powerManagement; }
		public void SetPowerManagement(PowerManagementState state) { lock (sync) powerManagement = state; }
		public AdapterPowerManagementState GetAdapterPowerManagement() { lock (sync) return adapterPowerManagement; }
		public void SetAdapterPowerManagement(AdapterPowerManagementState state) { lock (sync) adapterPowerManagement = state; }
		public bool GetEnableIpv4Forward() { lock (sync) return ipv4Forward; }
		public void SetEnableIpv4Forward(bool enabled) { lock (sync) ipv4Forward = enabled; }
		public bool GetAllowWidi() { lock (sync) return allowWidi; }
		public void SetAllowWidi(bool allowed) { lock (sync) allowWidi = allowed; }
		public bool IsAdBlocking() { lock (sync) return adBlocking; }
		public void SetAdBlocking(bool enabled) { lock (sync) adBlocking = enabled; }

		// Clients, found by MAC

		/// <summary>
		/// Copies made under the lock: the reply is written after the call returns, while the
		/// other calls may be changing the clients.
		/// </summary>
		public IxledorNOWClientData[] GetClients() { lock (sync) return clients.Select(Copy).ToArray(); }

		/// <summary>Keeps the name and gaming mode the caller gives the client.</summary>
		public void UpdateClientData(IxledorNOWClientData client)
		{
			lock (sync)
			{
				IxledorNOWClientData stored = Find(client);
				stored.displayName = client.displayName;
				stored.GamingModeType = client.GamingModeType;
			}
		}

		public void RemoveClientData(IxledorNOWClientData client) { lock (sync) clients.Remove(Find(client)); }
		public void SetClientAccessInternet(IxledorNOWClientData client, bool allowed) { lock (sync) Find(client).accessRights.Internet = allowed; }
		public void SetClientAccessLocal(IxledorNOWClientData client, bool allowed) { lock (sync) Find(client).accessRights.Local = allowed; }
		public void SetClientGamingModeType(IxledorNOWClientData client, ActionType type) { lock (sync) Find(client).GamingModeType = type; }
		public ClientAccessRights GetDefaultClientAccessRights() { lock (sync) return defaultAccess; }

		public void SetClientAccessInternetAll(bool allowed)
		{
			lock (sync)
			{
				defaultAccess.Internet = allowed;
				clients.ForEach(c => c.accessRights.Internet = allowed);
			}
		}

		public void SetClientAccessLocalAll(bool allowed)
		{
			lock (sync)
			{
				defaultAccess.Local = allowed;
				clients.ForEach(c => c.accessRights.Local = allowed);
			}
		}

		/// <summary>
		/// StaticIP is the last part of the address (2 to 254), free among the clients; empty
		/// returns the client to an automatic address. A connected client moves to its address and
		/// stays connected.
		/// </summary>
		public ActionResult SetClientStaticIp(IxledorNOWClientData client)
		{
			lock (sync)
			{
				IxledorNOWClientData stored = Find(client);
				string part = client.StaticIP ?? string.Empty;
				if (part.Length == 0)
				{
					stored.StaticIP = string.Empty;
					return new ActionResult { res = true };
				}
				int number;
				if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out number) || number < 2 || number > 254)
				{
					return Error("Not an address number from 2 to 254: " + part);
				}
				if (clients.Any(c => c != stored && c.StaticIP == part))
				{
					return Error("Address " + part + " is taken");
				}
				stored.StaticIP = number.ToString(CultureInfo.InvariantCulture);
				if (stored.state == ClientState.CONNECTED)
				{
					stored.IP = stored.IP.Substring(0, stored.IP.LastIndexOf('.') + 1) + stored.StaticIP;
				}
				return new ActionResult { res = true };
			}
		}

		private IxledorNOWClientData Find(IxledorNOWClientData client)
		{
			IxledorNOWClientData stored = clients.FirstOrDefault(c => string.Equals(c.MacString, client.MacString, StringComparison.OrdinalIgnoreCase));
			if (stored == null)
			{
				throw new FaultException("No client " + client.MacString);
			}
			return stored;
		}

		private static IxledorNOWClientData Copy(IxledorNOWClientData client)
		{
			DataContractSerializer serializer = new DataContractSerializer(typeof(IxledorNOWClientData));
			using (MemoryStream stream = new MemoryStream())
			{
				serializer.WriteObject(stream, client);
				stream.Position = 0;
				return (IxledorNOWClientData)serializer.ReadObject(stream);
			}
		}

		private static string Json(InterfaceData adapter)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new DataContractJsonSerializer(typeof(InterfaceData)).WriteObject(stream, adapter);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>The whole number in the given field of a line, 0 when the line has none.</summary>
		private static long Number(string[] fields, int index)
		{
			return fields.Length > index ? long.Parse(fields[index], CultureInfo.InvariantCulture) : 0;
		}

		private static bool IsIpv4(string text)
		{
			IPAddress address;
			return IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetwork && address.ToString() == text;
		}

		private static ActionResult Error(string text)
		{
			return new ActionResult { res = false, err = new Errors { errorCode = ErrorCode, errorText = text } };
		}
	}
}
