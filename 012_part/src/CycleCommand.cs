using System;
using System.Collections.Generic;
using System.Text;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using SimpleJson;

internal sealed class CycleCommand : CommandBase2 {
    public string GetCommandName() {
        return StringTable.Get(2140613050);
    }

    public string GetCommandHelp() {
        // Help lists every preset key joined by '|', so keys A and B give "A|B".
        var names = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in IpAddressHelper.Pairs) {
            if (names.Length > 0)
                names.Append('|');
            names.Append(pair.Key);
        }
        return GetCommandName() + StringTable.Get(2140613036) + names.ToString() + StringTable.Get(2140612700);
    }

    public object Execute(string[] args) {
        IxledorWCFClient client = null;
        try {
            client = new IxledorWCFClient();
            // With nothing after the command, show the current servers, prefixed by the preset
            // name when they match one.
            if (args.Length < 2) {
                string currentServers = client.GetDnsServers();
                if (string.IsNullOrWhiteSpace(currentServers))
                    return StringTable.Get(2140611358);
                string knownName = IpAddressHelper.FindKeyByValue(currentServers);
                return knownName == null
                    ? currentServers
                    : knownName + StringTable.Get(2140612725) + currentServers + StringTable.Get(2140633474);
            }
            // The status keyword is matched case-insensitively, and ArgumentError checks the
            // remaining arguments before the service is queried.
            if (args[1].Equals(StringTable.Get(2140612732), StringComparison.OrdinalIgnoreCase)) {
                string argumentError = ServiceHelpers.ArgumentError(args, 2);
                if (argumentError != null)
                    return ServiceHelpers.CreateError(argumentError);
                return ToJson(client.GetDnsStatus());
            }
            string newServers;
            // Anything else is parsed as an address list, and servers are set only when parsing
            // reports no error.
            string parseError = ServiceHelpers.ParseAddressList(args, out newServers);
            if (parseError != null)
                return ServiceHelpers.CreateError(parseError);
            client.SetDnsServers(newServers);
            return new ActionResult { res = true };
        } catch (Exception) {
            // Any failure, including service communication, becomes the same fixed generic error
            // result.
            return GenericError();
        } finally {
            // Close can throw on a faulted channel, and Abort then releases the connection
            // instead.
            try {
                if (client != null) {
                    client.Close();
                    client = null;
                }
            } catch (Exception) {
                if (client != null) {
                    client.Abort();
                    client = null;
                }
            }
        }
    }

    private static JsonObject ToJson(DnsStatus status) {
        // Null text fields become empty strings so every key is present in the JSON.
        return new JsonObject {
            [StringTable.Get(2140612707)] = status.Running,
            [StringTable.Get(2140612625)] = status.Checking,
            [StringTable.Get(2140612614)] = status.Chosen ?? string.Empty,
            [StringTable.Get(2140612661)] = status.InEffect ?? string.Empty,
            [StringTable.Get(2140612666)] = status.NotResponding ?? string.Empty,
            [StringTable.Get(2140612822)] = status.Origin ?? string.Empty
        };
    }

    private static ActionResult GenericError() {
        var result = new ActionResult();
        result.res = false;
        result.err = new Ixledor.Errors();
        result.err.errorCode = 3477078016u;
        result.err.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_CLI_GENERIC;
        return result;
    }
}
