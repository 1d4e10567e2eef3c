using System.IO;
using System.Threading;
using Xunit;

namespace Ixledor.Tests.Core
{
    public class PageCacheWatcherTests
    {
        public PageCacheWatcherTests()
        {
            Directory.CreateDirectory(CoreHome.Cache);
            CoreHome.ForgetTrays();
        }

        [Fact]
        public void SavedLicenceFieldsAreRaisedAsStatus()
        {
            string raised = null;
            PageCacheWatcher.AddStatusHandler((first, second) => raised = first + "/" + second);
            // The write itself fails closed (its XML template is hidden); the status is raised anyway.
            LicenseStore.SaveLicenseFields("owner", "KEY-2");
            Assert.Equal("owner/KEY-2", raised);
        }

        [Fact]
        public void AWrittenCacheFileTellsTheCompletedHandlers()
        {
            ManualResetEventSlim fired = new ManualResetEventSlim();
            PageCacheWatcher.AddCompletedHandler(() => fired.Set());
            // The product's cache file (its name is the hidden string 1249652382).
            File.WriteAllText(CoreHome.Cache + "s1249652382", "cache");
            Assert.True(fired.Wait(10000), "no completed notice");
        }
    }
}
