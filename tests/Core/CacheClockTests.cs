using System;
using System.IO;
using Xunit;

namespace Ixledor.Tests.Core
{
    public class CacheClockTests
    {
        // The timestamp file's name is a hidden string, typed as its token.
        private static readonly string Stamp = CoreHome.Cache + "s1249661763";

        public CacheClockTests()
        {
            Directory.CreateDirectory(CoreHome.Cache);
        }

        [Fact]
        public void ExpiresADayAfterTheLastSavedCheck()
        {
            CacheClock.SaveTimestamp();
            CacheClock.LoadTimestamp();
            Assert.False(CacheClock.IsExpired());
            File.WriteAllText(Stamp, DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
            CacheClock.LoadTimestamp();
            Assert.True(CacheClock.IsExpired());
        }

        [Fact]
        public void AMissingOrUnreadableStampCountsAsExpired()
        {
            CoreHome.Delete(Stamp);
            CacheClock.LoadTimestamp();
            Assert.True(CacheClock.IsExpired());
            File.WriteAllText(Stamp, "not a date");
            CacheClock.LoadTimestamp();
            Assert.True(CacheClock.IsExpired());
        }
    }
}
