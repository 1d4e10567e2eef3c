/// <summary>
/// Static pass-through to SystemQuery for host, user, OS, hardware, memory, disk and network
/// details. Each method forwards its call, including the devices array GetAdapterCount receives,
/// and returns SystemQuery's result unchanged. It adds no caching, checking or conversion, so null
/// and exception behaviour are SystemQuery's.
/// </summary>
internal static class SystemInfoProvider
{
	public static int GetAdapterCount(DeviceInfo[] devices)
	{
		return SystemQuery.GetAdapterCount(devices);
	}
	public static string GetHostName()
	{
		return SystemQuery.GetHostName();
	}
	public static string GetOsVersion()
	{
		return SystemQuery.GetOsVersion();
	}
	public static string GetMachineId()
	{
		return SystemQuery.GetMachineId();
	}
	public static string GetUserName()
	{
		return SystemQuery.GetUserName();
	}
	public static string GetDomainName()
	{
		return SystemQuery.GetDomainName();
	}
	public static string GetProcessorName()
	{
		return SystemQuery.GetProcessorName();
	}
	public static string GetBiosVersion()
	{
		return SystemQuery.GetBiosVersion();
	}
	public static string GetDiskSerial()
	{
		return SystemQuery.GetDiskSerial();
	}
	public static long GetTotalMemory()
	{
		return SystemQuery.GetTotalMemory();
	}
	public static long[] GetDiskSizes()
	{
		return SystemQuery.GetDiskSizes();
	}
	public static string[] GetInterfaceNames()
	{
		return SystemQuery.GetInterfaceNames();
	}
	public static string[] GetAddresses()
	{
		return SystemQuery.GetAddresses();
	}
}
