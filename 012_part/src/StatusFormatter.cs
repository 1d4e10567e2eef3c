using System;
using Ixledor.LibCommands;

static class StatusFormatter {
    internal static string FormatStatus(bool yesSetFlag, string settingsArg) {
        if (!yesSetFlag)
            return JsonCommands.HELPGET;
        if (string.IsNullOrEmpty(settingsArg) || !settingsArg.StartsWith(":"))
            return JsonCommands.HELPSET;
        // else
        var parts = settingsArg.Split(new[] { ';' }, 3);
        // The split limit of 3 keeps later semicolons inside the JSON part, so ":x;Key;a;b" gives
        // name "Key" and json "a;b".
        var name = parts.Length > 1 ? parts[1] : "UndefinedKeyName";
        var json = parts.Length > 2 ? parts[2] : string.Empty;

        return "{\"" + JsonCommands.SETTINGS + "\":{\"" + name + "\":" +
                (json.Length > 0 ? json : "null") + "}}";
    }

    internal static string FormatStatusOrDefault(bool getSetFlag, bool yesSetFlag, string settingsArg) {
        // Both flags together return the combined help before any parsing.
        if (getSetFlag && yesSetFlag)
            return JsonCommands.HELPBOTH;
        // else
        return FormatStatus(yesSetFlag, settingsArg);
    }
}
