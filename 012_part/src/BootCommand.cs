/*
 * Reads or sets a three-valued startup-resume mode on the service. Without a second argument, the
 * number from GetStartupResume is turned into one of three fixed words, and any other number
 * becomes an error that quotes it. With one, the argument is matched case-insensitively against
 * the same words and the matching mode is stored. The WCF client is closed in finally, falling
 * back to Abort, and any exception yields the generic failure result.
 */
using System;

internal sealed class BootCommand : CommandBase2
{
	public BootCommand()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetCommandName()
	{
		return StringTable.yv(2140607685);
	}

	public string GetCommandHelp()
	{
		return GetCommandName() + StringTable.yv(2140607691);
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
				uint startupResume = client.GetStartupResume();
				// Read and write use the same pairing, so the word shown for mode 1 sets mode 1
				// when typed back.
				switch (startupResume)
				{
				case 0u:
					return StringTable.yv(2140611434);
				case 1u:
					return StringTable.yv(2140607726);
				case 2u:
					return StringTable.yv(2140607645);
				default:
					return ServiceHelpers.CreateError(StringTable.yv(2140607616) + startupResume);
				}
			}
			string text2 = ServiceHelpers.MatchIgnoreCase(args[1], new string[3] { StringTable.yv(2140611434), StringTable.yv(2140607645), StringTable.yv(2140607726) });
			if (!(text2 == StringTable.yv(2140607726)))
			{
				if (text2 == StringTable.yv(2140607645))
				{
					client.SetStartupResume(2u);
				}
				else
				{
					if (!(text2 == StringTable.yv(2140611434)))
					{
						// Any argument equal to none of the three words ends here without a
						// service call, and the message includes the raw args[1].
						return ServiceHelpers.CreateError(StringTable.yv(2140614006) + args[1] + StringTable.yv(2140608331));
					}
					client.SetStartupResume(0u);
				}
			}
			else
			{
				client.SetStartupResume(1u);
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
