using System;

namespace Ixledor.Library
{
    /// <summary>Windows version checks; false on any other system.</summary>
    public static class OS
    {
        public static bool IsAtLeastWin8()
        {
            return IsAtLeast(new Version(6, 2));
        }

        public static bool IsAtLeastWin10()
        {
            return IsAtLeast(new Version(10, 0));
        }

        private static bool IsAtLeast(Version version)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= version;
        }
    }
}
