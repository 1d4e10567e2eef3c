using System;
using System.IO;
using Ixledor.Library;

namespace Ixledor.SettingsRepository
{
    /// <summary>
    /// The settings that the product's maker hands down (limits and reminders), by section and key.
    /// They are kept in Settings/SettingsRepository/settings.ini of the product's folders: a
    /// "[section]" line, then "key=value" lines. Nothing here fetches them from the maker, so they
    /// are what that file holds; a missing file, section or key gives null.
    /// </summary>
    public sealed class Controller
    {
        public static readonly Controller Instance = new Controller();

        public string Get(string section, string key)
        {
            string path = Directories.Settings("SettingsRepository") + "settings.ini";
            if (!File.Exists(path))
            {
                return null;
            }
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (equals > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equals + 1).Trim();
                }
            }
            return null;
        }
    }
}
