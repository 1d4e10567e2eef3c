/*
 * Command that checks its arguments, then returns the service's GetInfo result through a new WCF
 * client. Failures become an ActionResult with a generic error code, and the client is closed, or
 * aborted if closing throws.
 */
using System;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

internal sealed class RegisterCommand : CommandBase2
{
    public RegisterCommand()
    {
    }

    public string GetCommandName()
    {
        return StringTable.yv(2140613162);
    }

    public string GetCommandHelp()
    {
        return this.GetCommandName();
    }

    public object Execute(string[] args)
    {
      System.String entry;
      // Checks args with 1 as the second argument; a non-null message is returned as an error
      // result before any client is created.
      if ((entry = ServiceHelpers.ArgumentError(args, 1)) != null)
        return ServiceHelpers.CreateError(entry);

      IxledorWCFClient wcf = null;
      try
      {
        wcf = new IxledorWCFClient();
        return wcf.GetInfo();
      }
      catch
      {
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
