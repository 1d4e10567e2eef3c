/*
 * Command that reads or sets IPv6 routing through an IxledorWCFClient. With one token it reports
 * the routed flag, the stealth mode and, when routing is on without stealth, the bridge status.
 * With a second token it normalizes a yes/no answer and sets the flag, or returns an error that
 * names the token. The client is closed in finally and aborted if closing fails, and any exception
 * leads to a generic failed result.
 */
using Ixledor;
using Ixledor.LibTongue.Properties;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>
/// Command that shows or sets whether IPv6 traffic is routed.
/// </summary>
internal sealed class Ipv6RoutingCommand : CommandBase2
{
    /// <summary> Constructor. </summary>
    public Ipv6RoutingCommand() { }

    public string ServiceName
    {
        get { return StringTable.Get(2140607854); }
    }

    public string DisplayName()
    {
        return ServiceName + StringTable.Get(2140613326);
    }

    public object Run(string[] tokens)
    {
        IxledorWCFClient cntx = null;

        // ArgumentError with 2 is checked first, so a bad argument count returns an error before
        // any client is created.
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
                bool enabled = cntx.GetEnableIpv6Routed();
                // Stealth mode is queried only when routing is enabled, and the bridge status only
                // when routing is on without stealth; otherwise an empty string is passed.
                bool stealth = enabled && cntx.GetStealthMode();
                return Ipv6StatusResult.Create(enabled, stealth, enabled && !stealth ? cntx.GetIpv6BridgeStatus() : string.Empty);
            }

            string res = ServiceHelpers.NormalizeYesNo(tokens[1]);
            if (res == StringTable.Get(2140614559)) cntx.SetEnableIpv6Routed(true);
            else if (res == StringTable.Get(2140614534)) cntx.SetEnableIpv6Routed(false);
            else return ServiceHelpers.CreateError(StringTable.Get(2140614006) + tokens[1] + StringTable.Get(2140613374));
            return new ActionResult { res = true };
        }
        catch
        {
        }
        finally
        {
            try { if (cntx != null) { cntx.Close(); cntx = null; } }
            catch { if (cntx != null) { cntx.Abort(); cntx = null; } }
        }

        // This point is reached only after an exception was caught, and it builds a failed
        // ActionResult carrying the generic CLI error text.
        var result = new ActionResult();
        result.res = false;
        result.err = new Errors();
        result.err.errorCode = 3477078016u;
        result.err.errorText = Resources.ErrorNumbers_CLI_GENERIC;
        return result;
    }
}
