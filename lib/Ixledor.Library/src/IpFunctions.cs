using System.Net;
using System.Net.Sockets;

namespace Ixledor.Library
{
    /// <summary>
    /// IPv4 helpers. A number holds the address bytes in network order from its lowest byte up, as
    /// IPAddress.Address does, so 1.2.3.4 is 0x04030201.
    /// </summary>
    public static class IpFunctions
    {
        public static ulong IpStringToUlong(string ip)
        {
            byte[] bytes = IPAddress.Parse(ip).GetAddressBytes();
            return (ulong)bytes[0] | (ulong)bytes[1] << 8 | (ulong)bytes[2] << 16 | (ulong)bytes[3] << 24;
        }

        public static string UlongToIpString(ulong ip)
        {
            return new IPAddress(new[] { (byte)ip, (byte)(ip >> 8), (byte)(ip >> 16), (byte)(ip >> 24) }).ToString();
        }

        /// <summary>True for the private ranges 10/8, 172.16/12 and 192.168/16; false for anything else.</summary>
        public static bool IsPrivateIpRange(string ip)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ip, out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }
            byte[] b = address.GetAddressBytes();
            return b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168);
        }
    }
}
