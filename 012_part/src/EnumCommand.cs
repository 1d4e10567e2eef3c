/*
 * Command-line command that reads or sets a low-data setting through a WCF client. With no setting
 * argument it returns one of two strings for the current state; with one, it maps the argument to
 * true or false, sets it, and returns an ActionResult.
 */
using System;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

internal sealed class EnumCommand : CommandBase2 
{
	public EnumCommand() 
		: base() 
	{
	}

	public string GetCommandName()
	{
		return StringTable.yv(2140607769);
	}

	public string GetCommandHelp()
	{
		return GetCommandName() + StringTable.yv(2140613326);
	}

	public object Execute(string[] args)
	{
		string wcfError = ServiceHelpers.ArgumentError(args, 2);
		if (wcfError != null) return ServiceHelpers.CreateError(wcfError);

		IxledorWCFClient wcfClient = null;
		try
		{
			wcfClient = new IxledorWCFClient();

			// Returns a plain string rather than an ActionResult, and these are the same two
			// strings the normalized argument is compared against below.
			if (args.Length < 2)
				return wcfClient.GetLowDataHotspot() ? StringTable.yv(2140614559) : StringTable.yv(2140614534);

			string action = ServiceHelpers.NormalizeYesNo(args[1]);
			if (action == StringTable.yv(2140614559))
			{
				// Turn low data ON
				wcfClient.SetLowDataHotspot(true);
			}
			else if (action == StringTable.yv(2140614534))
			{
				// Turn low data OFF
				wcfClient.SetLowDataHotspot(false);
			}
			else
			{
				// Any argument that normalizes to neither string is reported as an error that
				// quotes the raw argument.
				return ServiceHelpers.CreateError(StringTable.yv(2140614006) + args[1] + StringTable.yv(2140613374));
			}

			return new ActionResult() { res = true };
		}
		catch (Exception) { }
		finally 
		{
			// Runs after the returns above too. If Close throws, the client is aborted instead.
			try { if (wcfClient != null) { wcfClient.Close(); wcfClient = null; } }
			catch (Exception) { if (wcfClient != null) { wcfClient.Abort(); wcfClient = null; } }
		}

		// Reached only when an exception was swallowed above; it returns a generic failure with a
		// fixed error code and text.
		ActionResult result = new ActionResult();
		result.res = false;
		result.err = new Ixledor.Errors();
		result.err.errorCode = 3477078016u;
		result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
		return result;
	}
}
