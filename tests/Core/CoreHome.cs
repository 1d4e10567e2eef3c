using System;
using System.IO;
using System.Reflection;
using Ixledor.Library;

namespace Ixledor.Tests.Core
{
    /// <summary>
    /// Points the product's folders (Ixledor.Library.Directories) at a temporary folder for this
    /// test run. Touch it before any product class, whose static constructors read the folders.
    /// </summary>
    internal static class CoreHome
    {
        public static readonly string Folder = Init();

        /// <summary>The cache folder of 002 (its folder name is the hidden string 1249652398).</summary>
        public static string Cache
        {
            get { return Directories.Cache("s1249652398"); }
        }

        private static string Init()
        {
            string folder = ProgramRunner.NewTempFolder();
            Environment.SetEnvironmentVariable(Directories.BaseVariable, folder);
            return folder;
        }

        /// <summary>
        /// Drops the licence and cache handlers that in-process TrayApplications left: they rebuild
        /// the menus on the watchers' timer threads, and Mono's X11 windows crash off the UI thread.
        /// </summary>
        public static void ForgetTrays()
        {
            typeof(LicenseStore).GetField("licenseChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PageCacheWatcher).GetField("completedHandlers", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public static void Delete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
