// Stand-in for the product's NAT driver library (a device): the adapters the driver sees and the
// callbacks it calls when that list changes. The adapters are those its host hands it (the
// service stand-in gives it the adapters of its adapter file).
using System.Collections.Generic;

namespace Ixledor.NAT
{
	public static partial class Interfaces
	{
		public delegate void AdapterListCallback();

		public class InterfaceData
		{
			public string Name;
			public string Guid;
			public uint Index;
			public string Mac;
			public string GwMac;
			public string Ip;
			public string IpMask;
			public InterfaceType Type;
			public ulong Speed;
			public bool hasInternet;
			public InterfaceState State;
			public object ExtraData;
		}

		private static readonly object sync = new object();
		private static List<InterfaceData> adapters = new List<InterfaceData>();
		private static AdapterListCallback changed;

		/// <summary>A copy of the adapter list (the driver keeps it current, so refresh changes nothing).</summary>
		public static List<InterfaceData> GetInterfaceList(bool refresh)
		{
			lock (sync) return new List<InterfaceData>(adapters);
		}

		/// <summary>Adds a callback for changes of the list; every caller's callback is kept.</summary>
		public static void SetAdapterListChangeCallback(AdapterListCallback callback)
		{
			lock (sync) changed += callback;
		}

		/// <summary>The host's side: sets the adapters the driver sees, then calls the callbacks.</summary>
		public static void SetInterfaceList(IEnumerable<InterfaceData> list)
		{
			AdapterListCallback callbacks;
			lock (sync)
			{
				adapters = new List<InterfaceData>(list);
				callbacks = changed;
			}
			callbacks?.Invoke();
		}
	}
}
