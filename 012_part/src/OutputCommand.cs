/*
 * Command that fetches the client list from the service through a WCF client, optionally filtered
 * by a client state parsed from the arguments. An argument error comes back as an error result.
 * Any failure during the call comes back as an ActionResult with a generic error code. Afterwards
 * the client is closed, or aborted if closing throws.
 */
using System;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

internal sealed class OutputCommand : CommandBase2
{
    public OutputCommand()
    {
    }

    public string GetCommandName()
    {
        return StringTable.yv(2140612872);
    }

    public string GetCommandHelp()
    {
        return (this.GetCommandName() + StringTable.yv(2140612926));
    }

    public object Execute(string[] args)
    {
      string error;
      if ((error = ServiceHelpers.ParseClientState(args, out System.Nullable<ClientState> state)) != null)
        return ServiceHelpers.CreateError(error);

      IxledorWCFClient wcf = null;
      try
      {
        //send command
        wcf = new IxledorWCFClient();
        IxledorNOWClientData[] clients = wcf.GetClients();

        // With no state given, or with a null list, the service result is returned unchanged;
        // filtering also drops null entries.
        if (state.HasValue && clients != null)
        {
          System.Collections.Generic.List<IxledorNOWClientData> filtered = new System.Collections.Generic.List<IxledorNOWClientData>();
          foreach (IxledorNOWClientData client in clients)
            if (client != null && client.state == state.Value)
              filtered.Add(client);

          clients = filtered.ToArray();
        }

        return clients;
      }
      catch
      {
        // Any exception, including one from constructing the client, becomes this failure result
        // instead of propagating.
        ActionResult actionResult = new ActionResult();

        actionResult.res = false;
        actionResult.err = new Ixledor.Errors();
        actionResult.err.errorCode = 3477078016u;
        actionResult.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;

        return actionResult;
      }
      finally
      {
        try
        {
          if (wcf != null)
          {
            wcf.Close();
            wcf = null;
          }
        }
        catch
        {
          if (wcf != null)
          {
            wcf.Abort();
            wcf = null;
          }
        }
      }
    }
}
