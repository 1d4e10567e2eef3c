/*
 * Parses command word arrays, where words[0] is the command name, into hotspot settings, client
 * lookups and per-client options, returning an error message or error ActionResult on failure and
 * null on success. Per-client options go through OptionRule tables: ParseArguments matches names
 * and lets each rule's parser accept or reject the next word, and ApplyOptions sends the resulting
 * pairs to an IClientGateway, fetches the client again by MAC and compares each requested value
 * with GetGamingModeClientSetting's reading. WaitForStatus polls a status source until a predicate
 * accepts it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixledor;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

using ActionType = Ixledor.NAT.GamingMode.ActionType;

static partial class ServiceHelpers
{
    /// <summary>
    /// Each rule pairs an option name with the Default text shown in ParseArguments errors and with
    /// a parser that returns a canonical value or null. The full table adds a gaming-mode rule
    /// first and an id-or-none rule last, and lacks the base table's third yes/no rule.
    /// </summary>
    public static readonly OptionRule[] BaseRules = new OptionRule[] {
        new OptionRule(StringTable.yv(2140611361), StringTable.yv(2140611536), new Func<string, string>(NormalizeYesNo)),
        new OptionRule(StringTable.yv(2140611520), StringTable.yv(2140611536), new Func<string, string>(NormalizeYesNo)),
        new OptionRule(StringTable.yv(2140611574), StringTable.yv(2140611536), new Func<string, string>(NormalizeYesNo))
    };

    public static readonly OptionRule[] FullRules = new OptionRule[] {
        new OptionRule(StringTable.yv(2140611558), StringTable.yv(2140611479), new Func<string, string>(Holder.Instance.ParseGamingMode)),
        new OptionRule(StringTable.yv(2140611361), StringTable.yv(2140611536), new Func<string, string>(NormalizeYesNo)),
        new OptionRule(StringTable.yv(2140611520), StringTable.yv(2140611536), new Func<string, string>(NormalizeYesNo)),
        new OptionRule(StringTable.yv(2140611504), StringTable.yv(2140611493), new Func<string, string>(NormalizeIdOrNone))
    };

    /// <summary>
    /// Returns the first client whose MAC matches, ignoring case; IP (exact), host name and display
    /// name are tried only when no MAC matches.
    /// </summary>
    public static IxledorNOWClientData FindClient(IEnumerable<IxledorNOWClientData> clients, string identifier)
    {
        if (clients == null || string.IsNullOrEmpty(identifier))
        {
            return null;
        }

        // prioritize exact mac match
        foreach (IxledorNOWClientData cli in clients)
        {
            if (cli != null && IsEqual(cli.MacString, identifier))
            {
                return cli;
            }
        }

        // Multiple clients may match by displayname, hostname, or even ip.
        IxledorNOWClientData matched = null;
        foreach (IxledorNOWClientData cli in clients)
        {
            if (cli != null
                && (cli.IP == identifier
                    || IsEqual(cli.hostname, identifier)
                    || IsEqual(cli.displayName, identifier)))
            {
                // Multiple matches are possible at this point because, after disconnect, this function is
                // desired to return either the most recently connected version of a device,
                // or the connected version of a device if it currently exists.
                if (matched == null || IsConnectedState(cli) || !IsConnectedState(matched))
                {
                    matched = cli;
                }
            }
        }

        return matched;
    }

    static bool IsConnectedState(IxledorNOWClientData client)
    {
        return client.state == ClientState.CONNECTED
                || client.state == ClientState.CONNECTED_STATIC_IP;
    }

    static bool IsEqual(string x, string y)
    {
        // A null or empty x never matches, even against an empty y, so blank client fields never
        // produce a match.
        return !string.IsNullOrEmpty(x) && string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Checks every key/value pair and every value before touching settings, so an error message
    /// returns with settings unchanged; null means success.
    /// </summary>
    public static string ApplyHotspotSettings(HotspotSettings settings, string[] words, IEnumerable<string> adapterGuids)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        string[] keys = new string[] {
            StringTable.yv(2140611163), StringTable.yv(2140611150), StringTable.yv(2140611197),
            StringTable.yv(2140611168), StringTable.yv(2140611095), StringTable.yv(2140611073)
        };

        for (int i = 1; i < words.Length; i++)
        {
            if (Array.IndexOf(keys, words[i]) < 0)
            {
                return StringTable.yv(2140611123) + words[i] + StringTable.yv(2140611112);
            }

            // A key must be followed by a word that is not itself a key: for [cmd, k1, v1, k2],
            // the pass at k2 finds no value and reports k2.
            if (i + 1 >= words.Length || Array.IndexOf(keys, words[i + 1]) >= 0)
            {
                return StringTable.yv(2140611280) + words[i];
            }

            // The pre-increment consumes the value, so the loop's own increment lands on the next
            // key; a repeated key keeps its last value.
            values[words[i]] = words[++i];
        }

        string value;
        // Without a mode key, the first of the three modes applies. MatchIgnoreCase returns the
        // list's own spelling, so the == comparisons below hold whatever case was typed.
        string mode = StringTable.yv(2140611317);
        if (values.TryGetValue(StringTable.yv(2140611163), out value))
        {
            mode = MatchIgnoreCase(value, new string[] { StringTable.yv(2140611317), StringTable.yv(2140611323), StringTable.yv(2140611310) });
            if (mode == null)
            {
                return StringTable.yv(2140611231) + value + StringTable.yv(2140611210);
            }
        }

        string bridge = null;
        if (values.TryGetValue(StringTable.yv(2140611095), out value))
        {
            bridge = MatchIgnoreCase(value, new string[] { StringTable.yv(2140613981), StringTable.yv(2140613952) });
            if (bridge == null)
            {
                return StringTable.yv(2140614006) + value + StringTable.yv(2140613996);
            }
        }

        string internet = null;
        if (values.TryGetValue(StringTable.yv(2140611168), out value))
        {
            // Either of two keywords is accepted; otherwise the value must name one of
            // adapterGuids as a Guid.
            internet = MatchIgnoreCase(value, new string[] { StringTable.yv(2140611358), StringTable.yv(2140613949) }) ?? FindGuid(value, adapterGuids);
            if (internet == null)
            {
                return StringTable.yv(2140613926) + value + StringTable.yv(2140614099);
            }
        }

        string adapter = null;
        if (values.TryGetValue(StringTable.yv(2140611073), out value))
        {
            adapter = FindGuid(value, adapterGuids);
            if (adapter == null)
            {
                return StringTable.yv(2140613926) + value + StringTable.yv(2140614035);
            }
        }

        // Mode and encryption start from their defaults, which the first mode keeps. The third
        // mode selects REPEATER, and the second selects AD_HOC with WEP.
        settings.currentAPMode.mode = default(SharingType);
        settings.currentAPMode.enc = default(EncryptionMethod);
        if (mode == StringTable.yv(2140611310))
        {
            settings.currentAPMode.mode = SharingType.REPEATER;
            settings.currentAPMode.enc = default(EncryptionMethod);
        }
        else if (mode == StringTable.yv(2140611323))
        {
            settings.currentAPMode.mode = SharingType.AD_HOC;
            settings.currentAPMode.enc = EncryptionMethod.WEP;
        }

        // This value becomes repeatedProfile in repeater mode and ssid in default mode; in AD_HOC
        // mode it is ignored.
        if (values.TryGetValue(StringTable.yv(2140611150), out value))
        {
            if (settings.currentAPMode.mode == SharingType.REPEATER)
            {
                settings.repeatedProfile = value;
            }
            else if (settings.currentAPMode.mode == default(SharingType))
            {
                settings.ssid = value;
            }
        }

        if (values.TryGetValue(StringTable.yv(2140611197), out value))
        {
            settings.password = value;
        }

        if (internet != null)
        {
            settings.internetGuid = internet;
        }

        if (bridge != null)
        {
            // True only when the value matched the second bridge keyword.
            settings.bridged = bridge == StringTable.yv(2140613952);
        }

        if (adapter != null)
        {
            settings.currentAPGuid = adapter;
        }

        return null;
    }

    /// <summary>
    /// Returns null when value is not a Guid, and value itself when no list is given. Otherwise it
    /// returns the list entry whose parsed Guid is equal, so an entry that differs only in case or
    /// Guid format still matches and the list's spelling comes back.
    /// </summary>
    static string FindGuid(string value, IEnumerable<string> guids)
    {
        Guid parsed;
        if (!Guid.TryParse(value, out parsed))
        {
            return null;
        }

        if (guids == null)
        {
            return value;
        }

        foreach (string candidate in guids)
        {
            Guid other;
            if (candidate != null && Guid.TryParse(candidate, out other) && other == parsed)
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Reports words[type] as an extra argument to the command words[0] when the array reaches that
    /// index: with type 2, three words give a message and two words give null.
    /// </summary>
    public static string ArgumentError(string[] words, int type)
    {
        if (words.Length <= type)
        {
            return null;
        }

        return StringTable.yv(2140614056) + words[type] + StringTable.yv(2140613701) + words[0];
    }

    /// <summary>
    /// Every word after the command must be one of two state keywords. Repeating one keyword is
    /// allowed, mixing both returns an error, and no words leaves expectedState null with success.
    /// </summary>
    public static string ParseClientState(string[] words, out ClientState? expectedState)
    {
        expectedState = null;
        for (int i = 1; i < words.Length; i++)
        {
            ClientState state;
            if (words[i] == StringTable.yv(2140613706))
            {
                state = ClientState.CONNECTED;
            }
            else if (words[i] == StringTable.yv(2140613732))
            {
                state = ClientState.DISCONNECTED;
            }
            else
            {
                return StringTable.yv(2140611123) + words[i] + StringTable.yv(2140613651);
            }

            if (expectedState != null && expectedState.Value != state)
            {
                return StringTable.yv(2140613668);
            }

            expectedState = state;
        }

        return null;
    }

    public static string ParseAddressList(string[] words, out string theQuery)
    {
        theQuery = null;

        if (words.Length == 2)
        {
            // A single argument that LookupIgnoreCase recognizes becomes the query, in the form
            // that lookup returns.
            string phrase = IpAddressHelper.LookupIgnoreCase(words[1]);
            if (phrase != null)
            {
                theQuery = phrase;
                return null;
            }
        }

        List<string> columns = new List<string>();
        for (int i = 1; i < words.Length; ++i)
        {
            // Each word is split on commas, and the pieces are trimmed with blanks dropped, so
            // [cmd, "a,,b", "c"] yields a, b and c.
            string[] split = words[i].Split(new char[] { ',' });
            foreach (string variable in split)
            {
                string var = variable.Trim();
                if (var.Length > 0)
                {
                    columns.Add(var);
                }
            }
        }

        if (columns.Count == 0)
        {
            return StringTable.yv(2140613878);
        }

        foreach (string column in columns)
        {
            if (!IpAddressHelper.IsValidIpv4(column))
            {
                // A recognized name inside a longer list gets its own message, different from the
                // one for an invalid address.
                if (IpAddressHelper.LookupIgnoreCase(column) != null)
                {
                    return StringTable.yv(2140613821) + column + StringTable.yv(2140611112);
                }
                return StringTable.yv(2140614513) + column + StringTable.yv(2140611112);
            }
        }

        theQuery = String.Join(StringTable.yv(2140614415), columns.ToArray());
        return null;
    }

    public static ParseResult ParseToggle(string val)
    {
        // Null or whitespace is Empty, either of two keywords in any case is Valid, and anything
        // else is Invalid.
        string trimmed = (val == null ? string.Empty : val.Trim());
        if (trimmed.Length == 0)
        {
            return ParseResult.Empty;
        }

        if (MatchIgnoreCase(trimmed, new string[] { StringTable.yv(2140614455), StringTable.yv(2140614456) }) != null)
        {
            return ParseResult.Valid;
        }

        return ParseResult.Invalid;
    }

    public static ActionResult WaitForStatus(Func<SharingStatus> getStatus, Func<SharingStatus, int, bool> checkStatus, Action<int> onFn, int fnSleep, int timeout)
    {
        SharingStatus status = default(SharingStatus);
        // Attempts run while i * fnSleep < timeout, so timeout 5000 and fnSleep 1000 give five.
        // Each attempt calls onFn(fnSleep), then reads the status and passes it with the attempt
        // index to checkStatus. A timeout of zero or less makes no attempt and reports the default
        // status.
        for (int i = 0; (i * fnSleep) < timeout; ++i)
        {
            onFn(fnSleep);
            status = getStatus();

            if (checkStatus(status, i))
            {
                return null;
            }
        }

        // The timeout appears in whole seconds by integer division, so 2500 ms shows as 2.
        return CreateError(StringTable.yv(2140614445) + status + StringTable.yv(2140614593) + (timeout / 1000) + StringTable.yv(2140614647));
    }

    public static Func<SharingStatus, int, bool> CreateWaitPredicate()
    {
        // Each call binds a fresh PredicateState with Flag false, so separate waits never share
        // state.
        PredicateState state = new PredicateState();
        state.Flag = false;
        return new Func<SharingStatus, int, bool>(state.IsStartDone);
    }

    public static string NormalizeYesNo(string a)
    {
        return MatchIgnoreCase(a, new string[] { StringTable.yv(2140614559), StringTable.yv(2140614534) });
    }

    /// <summary>
    /// Returns the candidate as the list spells it, not the input, so callers can compare the
    /// result with ==; null input gives null.
    /// </summary>
    public static string MatchIgnoreCase(string a, string[] bools)
    {
        if (a != null)
        {
            foreach (string b in bools)
            {
                if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
                {
                    return b;
                }
            }
        }

        return null;
    }

    public static string NormalizeIdOrNone(string a)
    {
        // The none keyword in any case maps to its canonical spelling. Otherwise NumberStyles.None
        // accepts only plain digits, so "007" becomes "7", while a sign, spaces or a value above
        // Int32.MaxValue give null.
        if (MatchIgnoreCase(a, new string[] { StringTable.yv(2140614536) }) != null)
        {
            return StringTable.yv(2140614536);
        }

        int i;
        if (a != null && Int32.TryParse(a, NumberStyles.None, CultureInfo.InvariantCulture, out i))
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        return null;
    }

    /// <summary>
    /// Each word from start on must name a rule exactly. The word after it is consumed only if that
    /// rule's parser accepts it; otherwise the option gets a null value and the word after it is
    /// read as a name.
    /// </summary>
    public static string ParseArguments(string[] words, int start, OptionRule[] validColumns, out List<ParsedOption> values)
    {
        values = new List<ParsedOption>();
        for (int i = start; i < words.Length; ++i)
        {
            OptionRule column = GetGamingModeColumn(validColumns, words[i]);
            if (column == null)
            {
                // An unknown word right after a rule name is reported as a rejected value for that
                // rule, with the rule's Default; any other unknown word is reported as unknown.
                OptionRule phrase = i > start ? GetGamingModeColumn(validColumns, words[i - 1]) : null;
                return phrase != null ? StringTable.yv(2140614006) + words[i] + StringTable.yv(2140614590) + phrase.Name + StringTable.yv(2140614573) + phrase.Default : StringTable.yv(2140611123) + words[i] + StringTable.yv(2140611112);
            }

            string next = i + 1 < words.Length ? column.Parser(words[i + 1]) : null;
            if (next != null)
            {
                ++i;
            }

            values.Add(new ParsedOption(column.Name, next));
        }

        return null;
    }

    public static ActionType ParseActionType(string a)
    {
        if (a == StringTable.yv(2140611434))
        {
            return ActionType.CUSTOM;
        }
        if (a == StringTable.yv(2140611331))
        {
            return ActionType.GAMING;
        }
        if (a == StringTable.yv(2140611381))
        {
            return ActionType.TORRENT;
        }
        if (a == StringTable.yv(2140611391))
        {
            return ActionType.VPN;
        }
        return default(ActionType);
    }

    public static ActionResult ApplyOptions(IClientGateway client, IxledorNOWClientData cli, List<ParsedOption> settings, out IxledorNOWClientData newCli)
    {
        newCli = cli;
        Dictionary<string, string> requestedValues = new Dictionary<string, string>();
        foreach (ParsedOption setting in settings)
        {
            // Options that arrived without a value are neither applied nor checked afterwards.
            if (setting.Value == null)
            {
                continue;
            }

            requestedValues[setting.Name] = setting.Value;

            string key = setting.Name;
            if (key == StringTable.yv(2140611558))
            {
                client.SetGamingModeType(cli, ParseActionType(setting.Value));
            }
            else if (key == StringTable.yv(2140611361))
            {
                // Each yes/no option becomes true only for the first canonical string
                // NormalizeYesNo returns, so this comparison depends on the parser's spelling.
                client.SetInternetAccess(cli, setting.Value == StringTable.yv(2140614559));
            }
            else if (key == StringTable.yv(2140611520))
            {
                client.SetLocalAccess(cli, setting.Value == StringTable.yv(2140614559));
            }
            else if (key == StringTable.yv(2140611504))
            {
                // The none keyword clears StaticIP to empty. On failure, the gateway's own error
                // is passed on when it has text; otherwise an error is built here.
                cli.StaticIP = setting.Value == StringTable.yv(2140614536) ? string.Empty : setting.Value;
                ActionResult ar = client.SetStaticIP(cli);

                if (ar == null || !ar.res)
                {
                    return ar != null && ar.err != null && !string.IsNullOrEmpty(ar.err.errorText) ? ar : CreateError(StringTable.yv(2140614224) + setting.Value);
                }
            }
        }

        // When nothing was requested, newCli stays the caller's client and no refetch happens.
        if (requestedValues.Count == 0)
        {
            return null;
        }

        // we have presumably changed a setting -- try to retrieve client
        newCli = null;
        // Because newCli was cleared, a refetch that finds no client with the same MAC leads to
        // the error below rather than the old object. Matching uses IsEqual, so a client with an
        // empty MAC is never found.
        IxledorNOWClientData[] clients = client.GetClients();
        if (clients != null)
        {
            foreach (IxledorNOWClientData c in clients)
            {
                if (c != null && IsEqual(c.MacString, cli.MacString))
                {
                    newCli = c;
                    break;
                }
            }
        }

        if (newCli == null)
        {
            return CreateError(StringTable.yv(2140614256) + cli.MacString + StringTable.yv(2140614254));
        }

        // Each requested value is read back in the parsers' canonical form and compared exactly. A
        // repeated option is checked only against its last value, because the dictionary keeps one
        // entry per name.
        foreach (KeyValuePair<string, string> kvp in requestedValues)
        {
            string settingVal = GetGamingModeClientSetting(newCli, kvp.Key);

            if (settingVal != kvp.Value)
            {
                return CreateError(StringTable.yv(2140614158) + kvp.Key + StringTable.yv(2140610565) + kvp.Value + StringTable.yv(2140614185) + settingVal);
            }
        }

        return null;
    }

    /// <summary>
    /// Maps a client field to the string form the parsers produce. A null accessRights reads as a
    /// third string that never equals a yes/no value, so checking those options then fails.
    /// </summary>
    static string GetGamingModeClientSetting(IxledorNOWClientData cli, string column)
    {
        if (column == StringTable.yv(2140611361))
        {
            return cli.accessRights == null ? StringTable.yv(2140614349) : (cli.accessRights.Internet ? StringTable.yv(2140614559) : StringTable.yv(2140614534));
        }
        if (column == StringTable.yv(2140611520))
        {
            return cli.accessRights == null ? StringTable.yv(2140614349) : (cli.accessRights.Local ? StringTable.yv(2140614559) : StringTable.yv(2140614534));
        }
        if (column == StringTable.yv(2140611504))
        {
            // An empty static IP reads as the none keyword, the same way ApplyOptions stores it.
            return string.IsNullOrEmpty(cli.StaticIP) ? StringTable.yv(2140614536) : cli.StaticIP;
        }
        if (column == StringTable.yv(2140611558))
        {
            // Returns the first keyword whose ParseActionType result equals the client's type.
            // Words that ParseActionType does not recognize map to default(ActionType), so list
            // order decides which word stands for that value; unmatched types fall back to the
            // enum name.
            string[] colTypes = new string[] { StringTable.yv(2140611434), StringTable.yv(2140611358), StringTable.yv(2140611331), StringTable.yv(2140611381), StringTable.yv(2140611391) };
            foreach (string colType in colTypes)
            {
                if (ParseActionType(colType) == cli.GamingModeType)
                {
                    return colType;
                }
            }

            return cli.GamingModeType.ToString();
        }
        return null;
    }

    static OptionRule GetGamingModeColumn(OptionRule[] columns, string a)
    {
        foreach (OptionRule column in columns)
        {
            // Names compare exactly and case-sensitively, and the first rule with the name wins.
            if (column.Name == a)
            {
                return column;
            }
        }

        return null;
    }

    public static ActionResult CreateError(string errorText)
    {
        ActionResult result = new ActionResult();
        // Every error built here carries the same fixed code; only the text varies.
        result.res = false;
        result.err = new Errors();
        result.err.errorCode = 0xCF400000u;
        result.err.errorText = errorText;
        return result;
    }

    [Serializable]
    private sealed partial class Holder
    {
        public static readonly Holder Instance = new Holder();
    }

    public sealed class ParsedOption
    {
        /// <summary>
        /// Value is null when the option was given without an accepted value.
        /// </summary>
        public readonly string Name;
        public readonly string Value;

        public ParsedOption(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    public sealed class OptionRule
    {
        public readonly string Name;
        public readonly string Default;
        /// <summary>
        /// Parser returns the canonical form of an accepted value, or null to reject it.
        /// </summary>
        public readonly Func<string, string> Parser;

        public OptionRule(string name, string defaultValue, Func<string, string> parser)
        {
            Name = name;
            Default = defaultValue;
            Parser = parser;
        }
    }

    private sealed partial class PredicateState
    {
        public bool Flag;
    }

    public interface IClientGateway
    {
        /// <summary>
        /// ApplyOptions calls these setters, and only SetStaticIP reports a result, so the others
        /// are checked by reading the clients back.
        /// </summary>
        IxledorNOWClientData[] GetClients();
        void SetInternetAccess(IxledorNOWClientData client, bool allowed);
        void SetLocalAccess(IxledorNOWClientData client, bool allowed);
        void SetGamingModeType(IxledorNOWClientData client, ActionType type);
        ActionResult SetStaticIP(IxledorNOWClientData client);
    }
}
