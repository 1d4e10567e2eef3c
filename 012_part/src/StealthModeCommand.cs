/*
 * Command that reads or sets stealth mode through an IxledorWCFClient. With one token it returns
 * one of two yes/no table strings for the current mode. A second token is normalized by
 * ServiceHelpers.NormalizeYesNo and mapped to SetStealthMode, and any other answer returns an
 * error that names the token. Exceptions fall through to a generic failed ActionResult, and the
 * client is closed or aborted in finally.
 */
using Ixledor;
using Ixledor.LibTongue.Properties;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>
/// Command that shows or sets stealth mode.
/// </summary>
internal sealed class StealthModeCommand : CommandBase2
{
    /// <summary> Constructor. </summary>
    public StealthModeCommand() { }

    public string ServiceName
    {
        get { return StringTable.Get(2140608260); }
    }

    public string DisplayName()
    {
        return ServiceName + StringTable.Get(2140613326);
    }

    public object Run(string[] tokens)
    {
        IxledorWCFClient cntx = null;

        string lastResult = ServiceHelpers.ArgumentError(tokens, 2);

        if (lastResult != null)
        {
            return ServiceHelpers.CreateError(lastResult);
        }

        try
        {
            cntx = new IxledorWCFClient();

            if (tokens.Length < 2)
            {
                // The query path returns a plain string, while the set path returns an
                // ActionResult.
                return cntx.GetStealthMode() ? StringTable.Get(2140614559) : StringTable.Get(2140614534);
            }

            string res = ServiceHelpers.NormalizeYesNo(tokens[1]);
            if (res == StringTable.Get(2140614559)) cntx.SetStealthMode(true);
            else if (res == StringTable.Get(2140614534)) cntx.SetStealthMode(false);
            else return ServiceHelpers.CreateError(StringTable.Get(2140614006) + tokens[1] + StringTable.Get(2140613374));
            return new ActionResult { res = true };
        }
        catch
        {
        }
        finally
        {
            // If Close throws, Abort releases the client instead.
            try { if (cntx != null) { cntx.Close(); cntx = null; } }
            catch { if (cntx != null) { cntx.Abort(); cntx = null; } }
        }

        var result = new ActionResult();
        result.res = false;
        result.err = new Errors();
        result.err.errorCode = 3477078016u;
        result.err.errorText = Resources.ErrorNumbers_CLI_GENERIC;
        return result;
    }
}
