using System;
using System.Net.NetworkInformation;

internal sealed class ClientCheck
{
	public ClientCheck()
	{
	}

	/// <summary>
	/// True if any adapter whose lowercased name contains either substring is up. Any enumeration
	/// error yields false.
	/// </summary>
	public static bool HasActiveNetworkInterface()
	{
		try
		{
			NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			foreach (NetworkInterface networkInterface in allNetworkInterfaces)
			{
				if (networkInterface.Name.ToLower().IndexOf(StringDecoder.Decode(1035181766)) > -1 || networkInterface.Name.ToLower().IndexOf(StringDecoder.Decode(1035181864)) > -1)
				{
					if (networkInterface.OperationalStatus == OperationalStatus.Up)
					{
						return true;
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return false;
	}
}
