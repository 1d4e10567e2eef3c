/*
 * Command-line command that stops sharing through the WCF client, then waits through
 * ServiceHelpers.WaitForStatus with a predicate for STOPPED and returns the service's last result.
 * Any exception becomes a generic error result.
 */
using System;
using System.Threading;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

internal sealed class EventCommand  : CommandBase2 
{
	public EventCommand() 
		: base() 
	{
	}

	public string GetCommandName()
	{
		return StringTable.yv(2140608266);
	}

	public string GetCommandHelp()
	{
		return GetCommandName();
	}

	public object Execute(string[] args)
	{
		string wcfError = ServiceHelpers.ArgumentError(args, 1);
		if(wcfError != null) return ServiceHelpers.CreateError(wcfError);

		IxledorWCFClient wcfClient = null;
		try
		{
			wcfClient = new IxledorWCFClient();

			// Stop sharing
			ActionResult res = wcfClient.Stop();
			// A failed Stop is returned as is, without waiting.
			if (res.res == false) return res;

			try 
			{
				 // Query for status until sharing has stopped or timeout
				Func<SharingStatus> getStatus = () => { return wcfClient.GetStatus(); };
				ActionResult ar = ServiceHelpers.WaitForStatus(getStatus, (SharingStatus ss, int attempt) => { return ss == SharingStatus.STOPPED; }, Thread.Sleep, 3000, 300000);
				// A non-null result from WaitForStatus is returned directly; on null, the
				// service's last result is fetched instead.
				if (ar != null)
					return ar;

				return wcfClient.GetLastResult();
			}
			catch (Exception) { }
		}
		catch (Exception) { }
		finally 
		{
			// Runs after every return above; if Close throws, the client is aborted instead.
			try { if (wcfClient != null) { wcfClient.Close(); wcfClient = null; } }
			catch (Exception) { if (wcfClient != null) { wcfClient.Abort(); wcfClient = null; } }
		}

		// Reached only after a swallowed exception, from either the outer or the inner try.
		ActionResult result = new ActionResult();
		result.res = false;
		result.err = new Ixledor.Errors();
		result.err.errorCode = 3477078016u;
		result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
		return result;
	}
}
