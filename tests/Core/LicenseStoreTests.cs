using System.IO;
using System.Threading;
using Ixledor.Library;
using Xunit;

namespace Ixledor.Tests.Core
{
    public class LicenseStoreTests
    {
        // The licence file's name, folder separator and element names are hidden strings, typed as
        // their tokens. Under tokens the separator is part of the file name, so the file read
        // (separator + name) and the file watched (name) are two files of the cache folder.
        private static readonly string LicenseFile = CoreHome.Cache + "s1249651927s1249651909";
        private static readonly string WatchedFile = CoreHome.Cache + "s1249651909";

        private const string Licence = "<licence>"
            + "<s1249651890><s1249651842>user</s1249651842><s1249651850>password</s1249651850></s1249651890>"
            + "<s1249651755><s1249651842>owner</s1249651842><s1249651769>KEY-1</s1249651769></s1249651755>"
            + "</licence>";

        public LicenseStoreTests()
        {
            Directory.CreateDirectory(CoreHome.Cache);
            CoreHome.ForgetTrays();
        }

        [Fact]
        public void ReadsTheEncryptedFileBackAndTellsTheChangeHandlers()
        {
            FileFunctions.WriteAllTextEncrypted(LicenseFile, Licence, SystemFunctions.FetchSystemUUID(true));
            string user, password, owner, key;
            Assert.True(LicenseStore.TryLoadLicense(out user, out password));
            Assert.True(LicenseStore.TryLoadLicenseFields(out owner, out key));
            Assert.Equal(new[] { "user", "password", "owner", "KEY-1" }, new[] { user, password, owner, key });

            string changed = null;
            ManualResetEventSlim fired = new ManualResetEventSlim();
            LicenseStore.LicenseChangedHandler handler = (first, second) => { changed = first + "/" + second; fired.Set(); };
            LicenseStore.AddChangedHandler(handler);
            try
            {
                File.WriteAllText(WatchedFile, "changed");
                Assert.True(fired.Wait(10000), "no change notice");
                Assert.Equal("owner/KEY-1", changed);
            }
            finally
            {
                LicenseStore.RemoveChangedHandler(handler);
            }
        }

        [Fact]
        public void AFileOfAnotherMachineReadsAsNoLicence()
        {
            FileFunctions.WriteAllTextEncrypted(LicenseFile, Licence, "another machine");
            string owner, key;
            Assert.False(LicenseStore.TryLoadLicenseFields(out owner, out key));
            Assert.Equal(new[] { "", "" }, new[] { owner, key });
        }

        [Fact]
        public void SavingFailsClosedAndKeepsTheFile()
        {
            // The file is written from a hidden XML template: its token is no XML, so no save can
            // succeed, and the stored licence stays as it was.
            FileFunctions.WriteAllTextEncrypted(LicenseFile, Licence, SystemFunctions.FetchSystemUUID(true));
            Assert.False(LicenseStore.TrySaveLicense("other", "secret"));
            string user, password;
            LicenseStore.TryLoadLicense(out user, out password);
            Assert.Equal("user", user);
        }
    }
}
