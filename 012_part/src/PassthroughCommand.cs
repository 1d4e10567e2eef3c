/*
 * Reports or toggles an IPv6 bridge setting on the service. With no second argument it formats the
 * enabled flag together with the bridge status. With one, NormalizeYesNo must yield one of two
 * fixed words, which switch the bridge on or off, and other input returns an error naming the
 * argument. The WCF client is closed in finally or aborted if closing throws, and any exception
 * returns the generic failure ActionResult.
 */
using System;

internal sealed class PassthroughCommand : CommandBase2
{
	public PassthroughCommand()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetCommandName()
	{
		return StringTable.yv(2140613343);
	}

	public string GetCommandHelp()
	{
		return GetCommandName() + StringTable.yv(2140613326);
	}

	public object Execute(string[] args)
	{
		Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCFClient client = null;
		string text = ServiceHelpers.ArgumentError(args, 2);
		if (text != null)
		{
			return ServiceHelpers.CreateError(text);
		}
		try
		{
			client = new Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorWCFClient();
			if (args.Length < 2)
			{
				bool flag = client.GetEnableIpv6Bridge();
				// The status is fetched only when the bridge is enabled; a disabled bridge passes
				// an empty string, which saves a second service call.
				return StatusFormatter.FormatStatus(flag, flag ? client.GetIpv6BridgeStatus() : string.Empty);
			}
			string text2 = ServiceHelpers.NormalizeYesNo(args[1]);
			if (!(text2 == StringTable.yv(2140614559)))
			{
				if (text2 != StringTable.yv(2140614534))
				{
					return ServiceHelpers.CreateError(StringTable.yv(2140614006) + args[1] + StringTable.yv(2140613374));
				}
				client.SetEnableIpv6Bridge(false);
			}
			else
			{
				client.SetEnableIpv6Bridge(true);
			}
			return new Ixledor.ServiceComms.IxledorNOWServiceClient.ActionResult
			{
				res = true
			};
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
