using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ServiceComms = Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.LibTongue.Properties;

internal sealed partial class UpdateCommand : CommandBase2
{
	public UpdateCommand() { }
	
	public string GetCommandName() { return StringTable.DecodeString(2140607890); }
	public string GetCommandHelp() { return GetCommandName() + StringTable.DecodeString(2140607878); }
	
	/// <summary>
	/// Fewer than two arguments starts the service on its current settings. Any exception,
	/// including a null cmdArgs, ends in the generic error result at the bottom.
	/// </summary>
	public Object Execute(String[] cmdArgs)
	{
		ServiceComms.IxledorWCFClient thisComm = null;
		try
		{
			thisComm = new ServiceComms.IxledorWCFClient();
			ServiceComms.ActionResult startResult;
			if (cmdArgs.Length < 2)
			{
				startResult = thisComm.Start();
			}
			else {
				// Create hotspot options
				var curState = thisComm.GetState();
				var curSettings = curState.data;
				// The filter and selector delegates are created on first use and cached in static
				// fields, so later calls reuse them. A null interface list is passed on as null.
				List<string> ifaceIDs = curState.interfaceList == null
					? null
					: curState.interfaceList
						.Where(ServiceFilterCache.InterfaceFilter ?? (ServiceFilterCache.InterfaceFilter = ServiceFilterCache.Instance.HasGuid))
						.Select(ServiceFilterCache.InterfaceNameSelector ?? (ServiceFilterCache.InterfaceNameSelector = ServiceFilterCache.Instance.GetGuid))
						.ToList();
				// A non-null return is a validation message. The command then stops before
				// anything is started, and the message becomes the error text.
				string validationResult = ServiceHelpers.ApplyHotspotSettings(curSettings, cmdArgs, ifaceIDs);
				if (validationResult != null)
				{
					return new ServiceComms.ActionResult
					{
						res = false,
						err = new Ixledor.Errors() {
							errorCode = 3477078016u,
							errorText = validationResult
						}
					};
				}

				// The settings read from the service, after the arguments are applied to them, are
				// sent back to start it.
				startResult = thisComm.StartWith(curSettings);
			}

			if (!startResult.res)
				return startResult;

			// if the command succeeds see if the Service continues to run, and return the desired error number if so
			try
			{
				// Status is polled through a delegate bound to this same client, so polling uses
				// the already open channel.
				ServiceComms.ActionResult ar = ServiceHelpers.WaitForStatus(new Func<ServiceComms.SharingStatus>(new ClientHolder { Client = thisComm }.GetStatus),
				                                   ServiceHelpers.CreateWaitPredicate(),
				                                   Thread.Sleep,
				                                   3000,
				                                   300000);
				// A null result means the predicate never matched.
				if (ar != null)
					return ar;
				// Generic result if we just timed out or never got anything.
				return thisComm.GetLastResult();
			}
			catch (Exception acceptedException) {}
		}
		catch (Exception bcde) {}
		finally
		{
			// In WCF, Close can throw on a faulted channel. Abort then tears it down without a
			// graceful close, so the client is always released.
			try
			{
				if (thisComm != null)
				{
					thisComm.Close();
					thisComm = null;
				}
			}
			catch (Exception ex)
			{
				//as a workaround we just abort
				if (thisComm != null)
				{
					thisComm.Abort();
					thisComm = null;
				}
			}
		}

		// Reached only after an exception. This uses the same error code as a validation failure,
		// but with generic text.
		return new ServiceComms.ActionResult()
		{
			res = false,
			err = new Ixledor.Errors()
			{
				errorCode = 3477078016u,
				errorText = Resources.ErrorNumbers_CLI_GENERIC
			}
		};
	}

	[Serializable]
	private sealed partial class ServiceFilterCache
	{
		public static Func<ServiceComms.InterfaceData, bool> InterfaceFilter;
		public static Func<ServiceComms.InterfaceData, string> InterfaceNameSelector;
		public static readonly ServiceFilterCache Instance = new ServiceFilterCache();

		public ServiceFilterCache() { }
	}

	private sealed partial class ClientHolder
	{
		public ServiceComms.IxledorWCFClient Client;
	}
}
