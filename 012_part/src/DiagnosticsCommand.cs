/*
 * Command whose Execute validates its arguments with ServiceHelpers, asks a WCF service client for
 * its sharing status and returns it as text. The client is closed, or aborted if closing fails.
 * Any failure while connecting or querying yields a fixed string from StringTable instead.
 */
using System;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

internal sealed class DiagnosticsCommand : CommandBase2
{
    public string GetCommandName()
    {
        return StringTable.Get(2140612732);
    }

    public string GetCommandHelp()
    {
        return GetCommandName();
    }

    public object Execute(string[] args)
    {
        string error = ServiceHelpers.ArgumentError(args, 1);
        if (error != null)
        {
            return ServiceHelpers.CreateError(error);
        }

        IxledorWCFClient cnowClient = null;
        try
        {
            cnowClient = new IxledorWCFClient();
            SharingStatus sharingStatus = cnowClient.GetStatus();
            return sharingStatus.ToString();
        }
        catch (Exception)
        {
        }
        finally
        {
            // The finally block runs even after the try block returns, so the status text is built
            // before Close. If Close throws, cnowClient is still set and Abort tears the client
            // down.
            try
            {
                if (cnowClient != null)
                {
                    cnowClient.Close();
                    cnowClient = null;
                }
            }
            catch (Exception)
            {
                if (cnowClient != null)
                {
                    cnowClient.Abort();
                    cnowClient = null;
                }
            }
        }
        // Reached only when creating the client or calling GetStatus threw, because the empty
        // catch swallows the exception.
        return StringTable.Get(2140608278);
    }
}
