using System.Diagnostics;
using System.IO;
using System.Threading;
using Ixledor.Analytics;
using Ixledor.Tests.Core;
using Xunit;

namespace Ixledor.Tests.Analytics
{
    public class ReporterTests
    {
        [Fact]
        public void QueuesTheDispatchEventsOf003WithTheProductVersion()
        {
            // The queue lies in 002's cache folder under the test run's product folders.
            string queue = CoreHome.Cache + "fb";
            CoreHome.Delete(queue);
            // As 003's DispatchCalls.reportDispatchEvent calls it.
            Reporter.GetDefaultReporter().ReportDispatchEvent("Hotspot", "channel", 6);
            Stopwatch watch = Stopwatch.StartNew();
            while (!(File.Exists(queue) && File.ReadAllText(queue).Contains("Hotspot")) && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
            }
            string text = File.ReadAllText(queue);
            // The DISPATCH source's user agent, and the category prefixed with 002's version.
            Assert.Contains("s1141614047", text);
            Assert.Contains("s11416138402018.1.1.38937s1141616114Hotspots1141616114channel", text);
        }
    }
}
