using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

/// <summary>
/// Helper methods for working with DNS server choices and IP address lists.
/// </summary>
public static class IpAddressHelper
{
    /// <summary> Named DNS server choices and their comma-separated addresses. </summary>
    public static readonly List<KeyValuePair<string, string>> Pairs = new List<KeyValuePair<string, string>>
    {
        new KeyValuePair<string, string>(StringTable.Get(2140611358), string.Empty),
        new KeyValuePair<string, string>(StringTable.Get(2140612805), StringTable.Get(2140612852)),
        new KeyValuePair<string, string>(StringTable.Get(2140612834), StringTable.Get(2140612762)),
        new KeyValuePair<string, string>(StringTable.Get(2140612784), StringTable.Get(2140612775)),
        new KeyValuePair<string, string>(StringTable.Get(2140613469), StringTable.Get(2140613441)),
        new KeyValuePair<string, string>(StringTable.Get(2140613479), StringTable.Get(2140613397)),
    };

    /// <summary>
    /// Maps the names of the DNS server choices to their ids.
    /// </summary>
    private static readonly Dictionary<string, string> idsByName = new Dictionary<string, string>
    {
        { StringTable.Get(2140612805), StringTable.Get(2140613425) },
        { StringTable.Get(2140612834), StringTable.Get(2140613408) },
        { StringTable.Get(2140612784), StringTable.Get(2140613574) },
        { StringTable.Get(2140613469), StringTable.Get(2140613621) },
        { StringTable.Get(2140613479), StringTable.Get(2140613625) },
    };

    /// <summary>
    /// Returns the id for the given name, or null if given a null or unknown string.
    /// </summary>
    public static string LookupByKey(string id)
    {
        // Despite the parameter name, the argument is a choice name; the result is that choice's
        // id.
        if (id == null || !idsByName.TryGetValue(id, out string res)) return null;

        return res;
    }

    /// <summary>
    /// Returns the addresses of the DNS server choice with the given name, ignoring case, or null.
    /// </summary>
    public static string LookupIgnoreCase(string ip)
    {
        // Only names are compared. A null argument never matches, because Equals with a null
        // argument returns false.
        foreach (var pair in Pairs) if (pair.Key.Equals(ip, StringComparison.OrdinalIgnoreCase)) return pair.Value;

        return null;
    }

    /// <summary>
    /// Returns the name of the DNS server choice whose addresses match the given list regardless of order and spacing, or null.
    /// </summary>
    public static string FindKeyByValue(string ip)
    {
        string normalIp = Normalize(ip);


        foreach (var pair in Pairs)
        {
            if (Normalize(pair.Value).Equals(normalIp)) return pair.Key;
        }

        return null;
    }

    private static string Normalize(string ip)
    {
        if (string.IsNullOrWhiteSpace(ip)) return string.Empty;

        //trim the entries, drop empty ones and sort them
        var normalIp = ip.Split(',').Select(i => i.Trim()).Where(i => i.Length > 0);
        var sortedIp = normalIp.ToList();
        // Sorting makes the comparison ignore order; the result is joined with a fixed separator
        // so equal sets give equal strings.
        sortedIp.Sort(StringComparer.OrdinalIgnoreCase);

        return string.Join(StringTable.Get(2140614415), sortedIp.ToArray());
    }

    /// <summary>
    /// Determines whether a string is a comma-separated list of at least one valid IPv4 address.
    /// </summary>
    public static bool IsValidIpList(string dnsStr)
    {
        if (dnsStr == null) return false;
        bool res = false;

        foreach (var ip in dnsStr.Split(','))
        {
            string trimmedIp = ip.Trim();
            if (trimmedIp.Length == 0) continue;

            // A single bad entry rejects the whole list.
            if (!IsValidIpv4(trimmedIp)) return false;
            res = true;
        }

        return res;
    }

    /// <summary>
    /// Wrapper to IPAddress.TryParse(), which checks for IPv4 family and that the string is already in the address's canonical form.
    /// </summary>
    public static bool IsValidIpv4(string ip)
    {
        return ip != null && IPAddress.TryParse(ip, out IPAddress addr) && addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && addr.ToString() == ip;
    }
}
