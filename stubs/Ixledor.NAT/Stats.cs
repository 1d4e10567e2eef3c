// Stand-in for the product's NAT driver library (a device): Dispatch's statistics, from the
// adapters of Interfaces and the usage DispatchControl keeps (no traffic passes here).
using System.Linq;

namespace Ixledor.NAT.Dispatch
{
	public static partial class Stats
	{
		public class InterfaceData
		{
			public string guid;
			public string name;
			public ulong usageUp;
			public ulong usageDown;
		}

		public static InterfaceData[] GetInterfaceList()
		{
			return Interfaces.GetInterfaceList(false).Select(a =>
			{
				ulong[] used = DispatchControl.UsageOf(a.Guid, a.GwMac);
				return new InterfaceData { guid = a.Guid, name = a.Name, usageUp = used[0], usageDown = used[1] };
			}).ToArray();
		}
	}
}

namespace Ixledor.NAT
{
	/// <summary>The NDIS filter's statistics of the adapters Dispatch uses.</summary>
	public class StatsProvider
	{
		private static readonly StatsProvider filter = new StatsProvider();

		public static StatsProvider GetFilter()
		{
			return filter;
		}

		/// <summary>One slice an active adapter, or none when nothing changed after statsNewerThan.</summary>
		public DispatchControl.StatsSlice[] GetAdapterStats(int statsNewerThan)
		{
			int now = DispatchControl.statsTime;
			if (statsNewerThan >= now)
			{
				return new DispatchControl.StatsSlice[0];
			}
			string[] active = DispatchControl.GetActiveInterfaces();
			return Interfaces.GetInterfaceList(false).Where(a => active.Contains(a.Guid)).Select(a =>
			{
				ulong[] used = DispatchControl.UsageOf(a.Guid, a.GwMac);
				return new DispatchControl.StatsSlice { timeStamp = now, guid = a.Guid, gwMac = a.GwMac, usageUp = used[0], usageDown = used[1] };
			}).ToArray();
		}
	}
}
