using System;
using System.IO;

namespace Ixledor.Restoration
{
    /// <summary>
    /// The installation the running program belongs to. A product's programs lie together in its
    /// folder under the install folder (Ixledor.Library.Directories.Install(kind)), so the install
    /// kind is the name of the folder this program runs from.
    /// </summary>
    public sealed class InstallInfo
    {
        private readonly string folder;

        private InstallInfo(string folder)
        {
            this.folder = folder;
        }

        public static InstallInfo GetCurrent()
        {
            return new InstallInfo(AppDomain.CurrentDomain.BaseDirectory);
        }

        public string GetInstallKind()
        {
            return Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }
    }
}
