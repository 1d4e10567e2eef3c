// Stand-in for switchd, the Switchboard tunnel daemon that 011 drives over XML-RPC at
// http://127.0.0.1:9330/RPC2 (its switchd_api.* calls). It connects to no server: its state is in
// memory. login registers (state 2) and logout or exit clears it (state 0); the role, user,
// password, server and internet flag that are set are read back; connect and disconnect keep the
// list of hubs this end is connected to, which is also its roster and its tunnel list. Each call
// that changes something answers 0.
using System;
using System.Collections.Generic;
using System.Linq;
using CookComputing.XmlRpc;
using Ixledor.Plugin.Comms;

namespace IxledorService
{
	internal sealed class Switchd : XmlrpcCommsHandler
	{
		private const int LoggedOut = 0, Registered = 2;

		private readonly object sync = new object();
		private readonly List<string> hubs = new List<string>();
		private string role = string.Empty, user = string.Empty, password = string.Empty, server = string.Empty, hasInternet = "no";
		private int port, state = LoggedOut;

		public override string Name => "RPC2";

		public override string Description => "Stand-in for the switchd tunnel daemon";

		[XmlRpcMethod("switchd_api.login")]
		public int Login() { lock (sync) state = Registered; return 0; }

		[XmlRpcMethod("switchd_api.logout")]
		public int Logout() { lock (sync) { state = LoggedOut; hubs.Clear(); } return 0; }

		[XmlRpcMethod("switchd_api.exit")]
		public int Exit() { return Logout(); }

		[XmlRpcMethod("switchd_api.connect")]
		public int Connect(string hub)
		{
			lock (sync)
			{
				if (!hubs.Contains(hub))
				{
					hubs.Add(hub);
				}
			}
			return 0;
		}

		[XmlRpcMethod("switchd_api.disconnect")]
		public int Disconnect(string hub) { lock (sync) hubs.Remove(hub); return 0; }

		[XmlRpcMethod("switchd_api.set_user")]
		public int SetUser(string username) { lock (sync) user = username; return 0; }

		[XmlRpcMethod("switchd_api.set_password")]
		public int SetPassword(string str) { lock (sync) password = str; return 0; }

		[XmlRpcMethod("switchd_api.set_server")]
		public int SetServer(string name, int number) { lock (sync) { server = name; port = number; } return 0; }

		[XmlRpcMethod("switchd_api.set_role")]
		public int SetRole(string name) { lock (sync) role = name; return 0; }

		[XmlRpcMethod("switchd_api.set_has_internet")]
		public int SetHasInternet(string flag) { lock (sync) hasInternet = flag; return 0; }

		[XmlRpcMethod("switchd_api.get_server")]
		public string GetServer() { lock (sync) return server; }

		[XmlRpcMethod("switchd_api.get_user")]
		public string GetUser() { lock (sync) return user; }

		/// <summary>The user's domain is the server it logs in to.</summary>
		[XmlRpcMethod("switchd_api.get_domain")]
		public string GetDomain() { lock (sync) return server; }

		[XmlRpcMethod("switchd_api.get_role")]
		public string GetRole() { lock (sync) return role; }

		/// <summary>This end's name, as a resource of the user.</summary>
		[XmlRpcMethod("switchd_api.get_resource")]
		public string GetResource() { return Environment.MachineName; }

		/// <summary>"yes" while registered with a password set, else "no".</summary>
		[XmlRpcMethod("switchd_api.get_secure")]
		public string GetSecure() { lock (sync) return state == Registered && password.Length > 0 ? "yes" : "no"; }

		[XmlRpcMethod("switchd_api.get_state")]
		public int GetState() { lock (sync) return state; }

		[XmlRpcMethod("switchd_api.get_current_connections")]
		public string[] GetCurrentConnections() { lock (sync) return hubs.ToArray(); }

		[XmlRpcMethod("switchd_api.get_roster")]
		public string[] GetRoster() { lock (sync) return hubs.ToArray(); }

		[XmlRpcMethod("switchd_api.get_tunnel_connections")]
		public XmlRpcStruct[] GetTunnelConnections()
		{
			lock (sync) return hubs.Select(h => new XmlRpcStruct { { "hub", h }, { "server", server }, { "port", port } }).ToArray();
		}

		[XmlRpcMethod("switchd_api.get_internet_connected")]
		public bool GetInternetConnected() { lock (sync) return hasInternet == "yes"; }
	}
}
