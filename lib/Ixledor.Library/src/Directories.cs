using System;
using System.IO;

namespace Ixledor.Library
{
    /// <summary>
    /// The product's folders, one per kind, each holding a sub-folder per name. They lie under one
    /// base folder: the environment variable IXLEDOR_HOME when set, else "Ixledor" in the user's
    /// local application data. Each path ends with a separator, so callers append file names.
    /// </summary>
    public static class Directories
    {
        public const string BaseVariable = "IXLEDOR_HOME";

        public static string Cache(string name)
        {
            return Folder("Cache", name);
        }

        public static string Control(string name)
        {
            return Folder("Control", name);
        }

        public static string Install(string name)
        {
            return Folder("Install", name);
        }

        public static string Settings(string name)
        {
            return Folder("Settings", name);
        }

        public static string Plugins(string name)
        {
            return Folder("Plugins", name);
        }

        private static string Folder(string kind, string name)
        {
            string root = Environment.GetEnvironmentVariable(BaseVariable);
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ixledor");
            }
            return Path.Combine(root, kind, name ?? string.Empty) + Path.DirectorySeparatorChar;
        }
    }
}
