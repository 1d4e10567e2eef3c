/*
 * Reads or sets an IP range held by the service through a WCF client. With no second argument it
 * returns the current range, or a fixed placeholder string when the range is blank. With one, it
 * sends that range, and the placeholder maps to an empty range. Argument checks run before any
 * client exists, and the client is closed in finally, or aborted if closing throws.
 */
using System;

internal sealed class BackupCommand : CommandBase2
{
	public BackupCommand()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetCommandName()
	{
		return StringTable.yv(2140613082);
	}

	public string GetCommandHelp()
	{
		return GetCommandName() + StringTable.yv(2140613071);
	}

	public object Execute(string[] args)
	{
		string text = ServiceHelpers.ArgumentError(args, 2);
		if (text != null)
		{
			return ServiceHelpers.CreateError(text);
		}
		Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCFClient client = null;
		try
		{
			client = new Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCFClient();
			if (args.Length < 2)
			{
				string e = client.GetIPRange();
				if (!string.IsNullOrWhiteSpace(e))
				{
					return e;
				}
				return StringTable.yv(2140614536);
			}
			string range = args[1];
			// Accepting the placeholder that a read returns for an unset range lets a user clear
			// the range by sending an empty string.
			if (ServiceHelpers.MatchIgnoreCase(range, new string[] { StringTable.yv(2140614536) }) != null)
			{
				range = string.Empty;
			}
			return client.SetIPRange(range);
		}
		catch (Exception)
		{
		}
		finally
		{
			try
			{
				if (client != null)
				{
					((System.ServiceModel.ClientBase<Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCF>)client).Close();
					client = null;
				}
			}
			catch (Exception)
			{
				if (client != null)
				{
					((System.ServiceModel.ClientBase<Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCF>)client).Abort();
					client = null;
				}
			}
		}
		// Reached only when the try block threw, because every path inside it returns.
		Ixledor.ServiceComms.IxledorNOWServiceClient.ActionResult result = new Ixledor.ServiceComms.IxledorNOWServiceClient.ActionResult();
		result.res = false;
		result.err = new Ixledor.Errors();
		result.err.errorCode = 3477078016u;
		result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
		return result;
	}
}
