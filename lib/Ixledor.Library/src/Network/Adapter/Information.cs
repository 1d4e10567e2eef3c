using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Ixledor.Library.Network.Adapter
{
    /// <summary>
    /// This machine's network adapters, named by their id (the GUID on Windows, the interface
    /// name elsewhere) or their IPv4 interface index. An unknown adapter gives -1, null or 0.
    /// </summary>
    public static class Information
    {
        /// <summary>The adapter that reaches the given address: the first one up with a gateway.</summary>
        public static string GetBestIntefaceGuidForRoute(string address)
        {
            NetworkInterface best = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up
                && n.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
            return best == null ? null : best.Id;
        }

        public static int getIndexForGuid(string guid)
        {
            NetworkInterface adapter = Find(guid);
            return adapter == null || !adapter.Supports(NetworkInterfaceComponent.IPv4) ? -1 : adapter.GetIPProperties().GetIPv4Properties().Index;
        }

        public static string getGuidForIndex(int index)
        {
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => getIndexForGuid(n.Id) == index);
            return adapter == null ? null : adapter.Id;
        }

        public static string[] getGatewayIpForGuid(string guid)
        {
            NetworkInterface adapter = Find(guid);
            return adapter == null ? null : adapter.GetIPProperties().GatewayAddresses.Select(g => g.Address.ToString()).ToArray();
        }

        /// <summary>The adapter's interface type number (23 PPP, 131 tunnel, ...).</summary>
        public static int GetTypeForGuid(string guid)
        {
            NetworkInterface adapter = Find(guid);
            return adapter == null ? 0 : (int)adapter.NetworkInterfaceType;
        }

        /// <summary>The hardware id of the adapter's device; none is known off Windows.</summary>
        public static string GetHardwareIdForGuid(string guid)
        {
            return null;
        }

        public static string[] GetIpForGuid(string guid)
        {
            NetworkInterface adapter = Find(guid);
            return adapter == null ? null : adapter.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToArray();
        }

        private static NetworkInterface Find(string guid)
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => string.Equals(n.Id, guid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
