using System;
using System.Net;
using System.Threading;
using Ixledor.NAT;
using log4net;

internal sealed class HostResolver
{
	private static readonly ILog log = LogManager.GetLogger(typeof(HostResolver));

	/// <summary>
	/// Reads before the first lookup completes report online.
	/// </summary>
	private static bool isOffline = false;

	/// <summary>
	/// Starts signalled, so the worker does one lookup as soon as it starts waiting, whether or not
	/// an adapter change is ever reported.
	/// </summary>
	private static AutoResetEvent resolveSignal = new AutoResetEvent(true);

	private static string hostName = StringDecoder.Decode(1035180426);

	static HostResolver()
	{
		Thread thread = new Thread(ResolveLoop);
		thread.IsBackground = true;
		thread.Name = StringDecoder.Decode(1035180434);
		thread.Start();
		// Registers for adapter changes, then signals once more. Signals that arrive while a
		// lookup is running collapse into one further lookup.
		Interfaces.SetAdapterListChangeCallback(OnAdapterListChanged);
		OnAdapterListChanged();
	}

	public HostResolver()
	{
	}

	public static bool IsOffline()
	{
		return isOffline;
	}

	private static void OnAdapterListChanged()
	{
		try
		{
			resolveSignal.Set();
		}
		catch (Exception exception)
		{
			log.Error(StringDecoder.Decode(1035180537), exception);
		}
	}

	private static void ResolveLoop()
	{
		try
		{
			while (true)
			{
				resolveSignal.WaitOne();
				try
				{
					// An empty address list counts as offline, the same as a failed lookup.
					if (Dns.GetHostEntry(hostName).AddressList.Length < 1)
					{
						isOffline = true;
					}
					else
					{
						isOffline = false;
					}
				}
				catch (Exception exception)
				{
					log.Error(StringDecoder.Decode(1035180511) + hostName, exception);
					isOffline = true;
				}
			}
		}
		catch (Exception exception2)
		{
			log.Error(StringDecoder.Decode(1035180580), exception2);
		}
	}
}
