/*
 * Takes no extra arguments and returns the data field of the service's current state, or a generic
 * error result if the service call throws.
 */
using System;
using Ixledor.ServiceComms;

internal sealed class KeysCommand:CommandBase2
{
	public KeysCommand(){}
	public string GetCommandName()
	{
		return StringTable.Get(2140607981);
	}
	public string GetCommandHelp()
	{
		return GetCommandName();
	}
	public object Execute(string[] args)
	{
		// Checked before connecting, so no client is created for a bad argument list.
		string error = ServiceHelpers.ArgumentError(args, 1);
		if(error != null)
		{
			return ServiceHelpers.CreateError(error);
		}
		IxledorNOWServiceClient.IxledorWCFClient client = null;
		try
		{
			client = new IxledorNOWServiceClient.IxledorWCFClient();
			return client.GetState().data;
		}
		catch(Exception)
		{
		}
		finally
		{
			// Runs after the return above as well, closing the client first and aborting it if
			// Close throws.
			try
			{
				if(client != null)
				{
					client.Close();
					client = null;
				}
			}
			catch(Exception)
			{
				if(client != null)
				{
					client.Abort();
					client = null;
				}
			}
		}
		// Reached only after a swallowed exception; it returns the same generic error as the other
		// commands.
		IxledorNOWServiceClient.ActionResult result = new IxledorNOWServiceClient.ActionResult();
		result.res = false;
		result.err = new Ixledor.Errors();
		result.err.errorCode = 3477078016u;
		result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
		return result;
	}
}
