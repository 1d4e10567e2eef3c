using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ActionType = Ixledor.NAT.GamingMode.ActionType;

namespace Ixledor.ServiceComms.IxledorNOWServiceClient
{
	/// <summary>The operations of the product's Windows service.</summary>
	[ServiceContract]
	public interface IxledorWCF
	{
		[OperationContract] SharingStatus GetStatus();
		[OperationContract] IxledorState GetState();
		[OperationContract] IxledorInfo GetInfo();
		[OperationContract] ActionResult GetLastResult();
		[OperationContract] ActionResult Start();
		[OperationContract] ActionResult StartWith(HotspotSettings settings);
		[OperationContract] ActionResult ReloadWith(HotspotSettings settings);
		[OperationContract] ActionResult Stop();
		[OperationContract] string GetIPRange();
		[OperationContract] ActionResult SetIPRange(string range);
		[OperationContract] uint GetStartupResume();
		[OperationContract] void SetStartupResume(uint mode);
		[OperationContract] string GetDnsServers();
		[OperationContract] void SetDnsServers(string servers);
		[OperationContract] DnsStatus GetDnsStatus();
		[OperationContract] bool GetLowDataHotspot();
		[OperationContract] void SetLowDataHotspot(bool enabled);
		[OperationContract] bool GetEnableIpv6Routed();
		[OperationContract] void SetEnableIpv6Routed(bool enabled);
		[OperationContract] bool GetEnableIpv6Bridge();
		[OperationContract] void SetEnableIpv6Bridge(bool enabled);
		[OperationContract] string GetIpv6BridgeStatus();
		[OperationContract] bool GetStealthMode();
		[OperationContract] void SetStealthMode(bool enabled);
		[OperationContract] bool GetUPnPServer();
		[OperationContract] void SetUseUPnPServer(bool enabled);
		[OperationContract] PausePolicy GetPausePolicy();
		[OperationContract] void SetPausePolicy(PausePolicy policy);
		[OperationContract] PowerManagementState GetPowerManagement();
		[OperationContract] void SetPowerManagement(PowerManagementState state);
		[OperationContract] AdapterPowerManagementState GetAdapterPowerManagement();
		[OperationContract] void SetAdapterPowerManagement(AdapterPowerManagementState state);
		[OperationContract] bool GetEnableIpv4Forward();
		[OperationContract] void SetEnableIpv4Forward(bool enabled);
		[OperationContract] bool GetAllowWidi();
		[OperationContract] void SetAllowWidi(bool allowed);
		[OperationContract] bool IsAdBlocking();
		[OperationContract] void SetAdBlocking(bool enabled);
		[OperationContract] IxledorNOWClientData[] GetClients();
		[OperationContract] void UpdateClientData(IxledorNOWClientData client);
		[OperationContract] void RemoveClientData(IxledorNOWClientData client);
		[OperationContract] void SetClientAccessInternet(IxledorNOWClientData client, bool allowed);
		[OperationContract] void SetClientAccessLocal(IxledorNOWClientData client, bool allowed);
		[OperationContract] void SetClientAccessInternetAll(bool allowed);
		[OperationContract] void SetClientAccessLocalAll(bool allowed);
		[OperationContract] ClientAccessRights GetDefaultClientAccessRights();
		[OperationContract] ActionResult SetClientStaticIp(IxledorNOWClientData client);
		[OperationContract] void SetClientGamingModeType(IxledorNOWClientData client, ActionType type);
	}

	/// <summary>
	/// The client proxy: each call goes over the channel that the endpoint in the program's
	/// .exe.config names.
	/// </summary>
	public class IxledorWCFClient : ClientBase<IxledorWCF>, IxledorWCF
	{
		// Mono reads the configuration without a lock, and a reading on one thread while another
		// reads can leave it empty for the rest of the run (seen on the tray program's threads). So
		// the endpoint is read once here, before any client is made, and every client is made from it.
		private static readonly Binding binding;
		private static readonly EndpointAddress address;
		private static readonly InvalidOperationException notConfigured;

		static IxledorWCFClient()
		{
			try
			{
				ChannelFactory<IxledorWCF> configured = new ChannelFactory<IxledorWCF>("*");
				binding = configured.Endpoint.Binding;
				address = configured.Endpoint.Address;
			}
			catch (InvalidOperationException e)
			{
				notConfigured = e;
			}
		}

		/// <summary>With no endpoint configured, each client fails as WCF's own does.</summary>
		private static Binding ConfiguredBinding()
		{
			if (binding == null)
			{
				throw new InvalidOperationException(notConfigured.Message, notConfigured);
			}
			return binding;
		}

		public IxledorWCFClient() : base(ConfiguredBinding(), address)
		{
			// Mono's net.tcp channel connects when it is created, and ClientBase.Abort creates it
			// again when that failed, which then throws from the callers' finally blocks. Creating
			// it here makes a service that doesn't answer fail at construction, inside their try,
			// with the exception WCF gives for it.
			try
			{
				_ = InnerChannel;
			}
			catch (SocketException e)
			{
				throw new EndpointNotFoundException(e.Message, e);
			}
		}

		public SharingStatus GetStatus() { return Channel.GetStatus(); }
		public IxledorState GetState() { return Channel.GetState(); }
		public IxledorInfo GetInfo() { return Channel.GetInfo(); }
		public ActionResult GetLastResult() { return Channel.GetLastResult(); }
		public ActionResult Start() { return Channel.Start(); }
		public ActionResult StartWith(HotspotSettings settings) { return Channel.StartWith(settings); }
		public ActionResult ReloadWith(HotspotSettings settings) { return Channel.ReloadWith(settings); }
		public ActionResult Stop() { return Channel.Stop(); }
		public string GetIPRange() { return Channel.GetIPRange(); }
		public ActionResult SetIPRange(string range) { return Channel.SetIPRange(range); }
		public uint GetStartupResume() { return Channel.GetStartupResume(); }
		public void SetStartupResume(uint mode) { Channel.SetStartupResume(mode); }
		public string GetDnsServers() { return Channel.GetDnsServers(); }
		public void SetDnsServers(string servers) { Channel.SetDnsServers(servers); }
		public DnsStatus GetDnsStatus() { return Channel.GetDnsStatus(); }
		public bool GetLowDataHotspot() { return Channel.GetLowDataHotspot(); }
		public void SetLowDataHotspot(bool enabled) { Channel.SetLowDataHotspot(enabled); }
		public bool GetEnableIpv6Routed() { return Channel.GetEnableIpv6Routed(); }
		public void SetEnableIpv6Routed(bool enabled) { Channel.SetEnableIpv6Routed(enabled); }
		public bool GetEnableIpv6Bridge() { return Channel.GetEnableIpv6Bridge(); }
		public void SetEnableIpv6Bridge(bool enabled) { Channel.SetEnableIpv6Bridge(enabled); }
		public string GetIpv6BridgeStatus() { return Channel.GetIpv6BridgeStatus(); }
		public bool GetStealthMode() { return Channel.GetStealthMode(); }
		public void SetStealthMode(bool enabled) { Channel.SetStealthMode(enabled); }
		public bool GetUPnPServer() { return Channel.GetUPnPServer(); }
		public void SetUseUPnPServer(bool enabled) { Channel.SetUseUPnPServer(enabled); }
		public PausePolicy GetPausePolicy() { return Channel.GetPausePolicy(); }
		public void SetPausePolicy(PausePolicy policy) { Channel.SetPausePolicy(policy); }
		public PowerManagementState GetPowerManagement() { return Channel.GetPowerManagement(); }
		public void SetPowerManagement(PowerManagementState state) { Channel.SetPowerManagement(state); }
		public AdapterPowerManagementState GetAdapterPowerManagement() { return Channel.GetAdapterPowerManagement(); }
		public void SetAdapterPowerManagement(AdapterPowerManagementState state) { Channel.SetAdapterPowerManagement(state); }
		public bool GetEnableIpv4Forward() { return Channel.GetEnableIpv4Forward(); }
		public void SetEnableIpv4Forward(bool enabled) { Channel.SetEnableIpv4Forward(enabled); }
		public bool GetAllowWidi() { return Channel.GetAllowWidi(); }
		public void SetAllowWidi(bool allowed) { Channel.SetAllowWidi(allowed); }
		public bool IsAdBlocking() { return Channel.IsAdBlocking(); }
		public void SetAdBlocking(bool enabled) { Channel.SetAdBlocking(enabled); }
		public IxledorNOWClientData[] GetClients() { return Channel.GetClients(); }
		public void UpdateClientData(IxledorNOWClientData client) { Channel.UpdateClientData(client); }
		public void RemoveClientData(IxledorNOWClientData client) { Channel.RemoveClientData(client); }
		public void SetClientAccessInternet(IxledorNOWClientData client, bool allowed) { Channel.SetClientAccessInternet(client, allowed); }
		public void SetClientAccessLocal(IxledorNOWClientData client, bool allowed) { Channel.SetClientAccessLocal(client, allowed); }
		public void SetClientAccessInternetAll(bool allowed) { Channel.SetClientAccessInternetAll(allowed); }
		public void SetClientAccessLocalAll(bool allowed) { Channel.SetClientAccessLocalAll(allowed); }
		public ClientAccessRights GetDefaultClientAccessRights() { return Channel.GetDefaultClientAccessRights(); }
		public ActionResult SetClientStaticIp(IxledorNOWClientData client) { return Channel.SetClientStaticIp(client); }
		public void SetClientGamingModeType(IxledorNOWClientData client, ActionType type) { Channel.SetClientGamingModeType(client, type); }
	}
}
