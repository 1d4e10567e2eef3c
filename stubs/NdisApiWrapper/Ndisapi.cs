// Stand-in for the NDIS packet-filter driver's wrapper library (the driver is a device). The
// driver counts as installed and loaded: opening it hands out a handle, which stays open until
// it is closed again.
using System;
using System.Collections.Generic;
using System.Threading;

namespace NdisApiWrapper
{
	public static class Ndisapi
	{
		public const string NDISRD_DRIVER_NAME = "NDISRD";
		public const string NDISRD_SERVICE_NAME = "ndisrd";

		private static readonly HashSet<IntPtr> open = new HashSet<IntPtr>();
		private static int next;

		public static IntPtr OpenFilterDriver(string driverName)
		{
			if (driverName != NDISRD_DRIVER_NAME)
			{
				return IntPtr.Zero;
			}
			IntPtr handle = new IntPtr(Interlocked.Increment(ref next));
			lock (open)
			{
				open.Add(handle);
			}
			return handle;
		}

		public static bool IsDriverLoaded(IntPtr handle)
		{
			lock (open)
			{
				return open.Contains(handle);
			}
		}

		public static void CloseFilterDriver(IntPtr handle)
		{
			lock (open)
			{
				open.Remove(handle);
			}
		}
	}

	/// <summary>The driver's service: loaded under its service name.</summary>
	public static class Driver
	{
		public static bool IsLoaded(string serviceName)
		{
			return serviceName == Ndisapi.NDISRD_SERVICE_NAME;
		}
	}
}
