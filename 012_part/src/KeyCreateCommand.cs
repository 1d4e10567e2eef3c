/*
 * Finds a named client on the service, parses further options and applies them through
 * ServiceHelpers. Execute opens one service client per call and wraps it in ClientSource, so
 * ServiceHelpers.ApplyOptions reaches the service through the gateway interface. It returns an
 * error object, an ActionResult or the updated client data, and the finally block closes the
 * connection on every exit.
 */
using System;
using System.Collections.Generic;
using Ixledor.ServiceComms;

internal sealed class KeyCreateCommand:CommandBase2
{
	public KeyCreateCommand(){}
	public string GetCommandName()
	{
		return StringTable.Get(2140614387);
	}
	public string GetCommandHelp()
	{
		return GetCommandName() + StringTable.Get(2140614374);
	}
	public object Execute(string[] args)
	{
		IxledorNOWServiceClient.IxledorWCFClient client = null;
		try
		{
			// args[0] holds the command name and args[1] must name the client, so fewer than two
			// arguments return a usage error built from GetCommandHelp.
			if(args.Length >= 2)
			{
				string clientName = args[1];
				client = new IxledorNOWServiceClient.IxledorWCFClient();
				IxledorNOWServiceClient.IxledorNOWClientData clientData = ServiceHelpers.FindClient(client.GetClients(), clientName);
				if(clientData != null)
				{
					List<ServiceHelpers.ParsedOption> options;
					// Options start at index 2; a non-null string from ParseArguments is an error
					// message, and the command stops before any change is applied.
					string error = ServiceHelpers.ParseArguments(args, 2, ServiceHelpers.FullRules, out options);
					if(error != null)
					{
						return ServiceHelpers.CreateError(error);
					}
					IxledorNOWServiceClient.IxledorNOWClientData updated;
					IxledorNOWServiceClient.ActionResult actionResult = ServiceHelpers.ApplyOptions(new ClientSource(client), clientData, options, out updated);
					// A non-null ActionResult from ApplyOptions is returned in place of the
					// updated data.
					if(actionResult != null)
					{
						return actionResult;
					}
					return updated;
				}
				return ServiceHelpers.CreateError(StringTable.Get(2140612984) + clientName + StringTable.Get(2140611112));
			}
			return ServiceHelpers.CreateError(StringTable.Get(2140612882) + GetCommandHelp());
		}
		catch(Exception)
		{
		}
		finally
		{
			// Also runs after each return above, so the client is closed before the caller sees
			// the result; Abort takes over when Close throws.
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
		// Reached only when the catch above swallowed an exception, so every failure maps to one
		// generic result with res false and error code 3477078016.
		IxledorNOWServiceClient.ActionResult result = new IxledorNOWServiceClient.ActionResult();
		result.res = false;
		result.err = new Ixledor.Errors();
		result.err.errorCode = 3477078016u;
		result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
		return result;
	}
	/// <summary>
	/// Forwards each IClientGateway call to the wrapped service client without checks; it never
	/// closes that client, which Execute closes.
	/// </summary>
	private sealed class ClientSource:ServiceHelpers.IClientGateway
	{
		private readonly IxledorNOWServiceClient.IxledorWCFClient client;
		public ClientSource(IxledorNOWServiceClient.IxledorWCFClient serviceClient)
		{
			client = serviceClient;
		}
		public IxledorNOWServiceClient.IxledorNOWClientData[] GetClients()
		{
			return client.GetClients();
		}
		public void SetInternetAccess(IxledorNOWServiceClient.IxledorNOWClientData cli, bool allowed)
		{
			client.SetClientAccessInternet(cli, allowed);
		}
		public void SetLocalAccess(IxledorNOWServiceClient.IxledorNOWClientData cli, bool allowed)
		{
			client.SetClientAccessLocal(cli, allowed);
		}
		public void SetGamingModeType(IxledorNOWServiceClient.IxledorNOWClientData cli, Ixledor.NAT.GamingMode.ActionType type)
		{
			client.SetClientGamingModeType(cli, type);
		}
		public IxledorNOWServiceClient.ActionResult SetStaticIP(IxledorNOWServiceClient.IxledorNOWClientData cli)
		{
			return client.SetClientStaticIp(cli);
		}
	}
}
