/*
 * Defines uint-backed error codes for dispatch and a struct pairing an interface GUID string with
 * a gateway MAC string.
 */
using System;
using Ixledor;
using Ixledor.Dispatch;
using Ixledor.NAT.Dispatch;
using static Ixledor.NAT.DispatchControl;
using CookComputing.XmlRpc;
using System.Net.Sockets;
using System.Timers;
using static Ixledor.NAT.Dispatch.Stats;

namespace Ixledor.Dispatch
{
    public enum ErrorNumbers : uint
    {
        DISPATCH_SERVICE__GENERIC  = 0xD5000000,
        DISPATCH_UI_GENERIC        = 0xD5100000,
        DISPATCH_UI_CONFIG_GENERIC      = 0xD5101000,
        DISPATCH_UI_CONFIG_SWITCHBOARD  = 0xD5101001,
    }
}
namespace Ixledor.Dispatch.SaveFile
{
	/// <summary>
	/// As a struct, each copy has its own fields, and neither string is checked for format or null.
	/// </summary>
	public struct GuidMacPair
	{
		public string InterfaceGuid;
		public string GwMac;
	};

}
