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
using Ixledor.NAT.Interfaces;
using Ixledor.Plugin.Comms;
using Ixledor.Plugin.License;
using Ixledor.Theme;
using Ixledor.Properties;
using Microsoft.Win32;
using Ixledor.Analytics;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// Snapshot filled by GetAllDispatchInfo; any field whose lookup failed keeps its default.
    /// </summary>
    public class DispatchInfo
    {
        public bool IsDispatchingLocal;
        public long LocalSecondsSinceStart;

        public bool ShouldDispatchLocal;
        public bool IsTrackingEnabled;
        public bool IsDispatchingClient;
        public long ClientSecondsSinceStart;
        public bool ShouldDispatchClient;
        public bool ShouldDispatchAuto;
        public String LicenseState;
        public int[] Allowed;
        public DispatchControl.UsageLimitStruct[] usageLimits;
        public DispatchControl.InterfaceBwRetData[] userDefinedBandwidth;
        public bool DnsOverrideRecommended;
        public uint AutoOffLimit;
    }

}
