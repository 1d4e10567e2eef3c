using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Ixledor.Analytics;
using Ixledor.Library;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;
using Xunit;

namespace Ixledor.Tests.Analytics
{
    public class LauncherTests
    {
        // Command words, names and separators are hidden strings, typed as their tokens. The product
        // name (s1249652415) and the cache folder (s1249652398) come from 002's BuildInfo.
        private const string Install = "s1141613618", Relaunch = "s1141613594", Navigation = "s1141613591", Event = "s1141613572", Variable = "s1141613808";
        private const string Installer = "s1141613922", Installer2 = "s1141613906", FileSuffix = "s1141613713", Separator = "s1141613708";
        private const string Key = "s1141613795s1249652415", CreatedKey = "s1141613779", ProductName = "s1249652415";
        private const string InstallDate = "s1141613762", Campaign = "s1141613732", Status = "s1141613700s1249652398", OfflineStatus = "s1141613949s1249652398";
        // The user agents of the report sources APPLICATION, INSTALLER and DISPATCH.
        private const string ApplicationAgent = "s1141614075", InstallerAgent = "s1141614057", DispatchAgent = "s1141614047";

        private readonly string home = ProgramRunner.NewTempFolder();
        private readonly string cache;

        public LauncherTests()
        {
            cache = Path.Combine(home, "Cache", "s1249652398");
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            Registry.LocalMachine.DeleteSubKeyTree(CreatedKey, false);
        }

        private int Run(params string[] args)
        {
            return ProgramRunner.Run(ProgramRunner.Exe("001_Analytics", "Analytics.exe"), new Dictionary<string, string> { [Directories.BaseVariable] = home }, args).Code;
        }

        private static object Value(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Key))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        private static void SetValue(string name, string value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue(name, value);
            }
        }

        private List<ReportElement> Queue()
        {
            using (StreamReader reader = new StreamReader(Path.Combine(cache, "fb")))
            {
                return (List<ReportElement>)new XmlSerializer(typeof(List<ReportElement>)).Deserialize(reader);
            }
        }

        [Fact]
        public void RegistersTheInstallWithItsCampaignAndLicenceStatus()
        {
            // The first run creates the product's key and stops at the install date, whose culture
            // name is a hidden string (CultureNotFoundException on Mono).
            Assert.NotEqual(0, Run(Install, @"C:\Downloads\setup_spring_" + FileSuffix, "partner"));
            using (RegistryKey created = Registry.LocalMachine.OpenSubKey(CreatedKey + "\\" + ProductName))
            {
                Assert.NotNull(created);
            }
            Assert.Null(Value(InstallDate));

            // With the date that an earlier install wrote, the rest of the job runs and keeps it.
            SetValue(InstallDate, "2024-05-01");
            Assert.Equal(0, Run(Install, @"C:\Downloads\setup_spring_" + FileSuffix, "partner"));
            Assert.Equal("2024-05-01", Value(InstallDate));
            Assert.Equal("partner" + Separator + "spring", Value(Campaign));
            // No licence is stored, so neither validator has checked a serial.
            Assert.Equal(new object[] { 0, 0 }, new[] { Value(Status), Value(OfflineStatus) });
        }

        [Fact]
        public void MergesTheCampaignWithTheStoredOne()
        {
            SetValue(InstallDate, "2024-05-01");
            // An installer file name without the campaign suffix keeps the stored campaign.
            SetValue(Campaign, "partner_spring");
            Run(Install, "setup_summer_tail.exe", "other");
            Assert.Equal("other" + Separator + "spring", Value(Campaign));

            // A stored value with characters beyond letters, digits and '_' is dropped whole, and the
            // source defaults to the product name.
            SetValue(Campaign, "bad-value");
            Run(Install, "setup.exe");
            Assert.Equal(ProductName + Separator, Value(Campaign));
        }

        [Fact]
        public void TheStoredLicenceIsCheckedAndRefusedByBothValidators()
        {
            SetValue(InstallDate, "2024-05-01");
            Directory.CreateDirectory(cache);
            FileFunctions.WriteAllTextEncrypted(Path.Combine(cache, "s1249651927s1249651909"),
                "<licence><s1249651890><s1249651842>user</s1249651842><s1249651850>ABCDEFGHIJKLMNOPQRSTUVW-AAAAAAA</s1249651850></s1249651890></licence>",
                SystemFunctions.FetchSystemUUID(true));
            Assert.Equal(0, Run(Install));
            // 2: unknown or refused serial.
            Assert.Equal(new object[] { 2, 2 }, new[] { Value(Status), Value(OfflineStatus) });
        }

        [Fact]
        public void RelaunchesItselfWithTheRemainingArguments()
        {
            SetValue(InstallDate, "2024-05-01");
            // The relaunched program runs the install registration; the output ends when it exits.
            Assert.Equal(0, Run(Relaunch, Install));
            Assert.Equal(ProductName + Separator, Value(Campaign));
        }

        [Fact]
        public void QueuesNavigationsEventsAndVariables()
        {
            Run(Navigation, "app", "home", "start");
            Run(Event, Installer, "finish", "ok(1)");
            Run(Variable, Installer2, "lang", "pt");
            List<ReportElement> queue = Queue();
            Assert.Equal(new[] { "app", Installer, Installer2 }, queue.Select(report => report.browser));
            Assert.Contains("app%2fhome%2fstart", queue[0].url);
            Assert.Contains(ApplicationAgent, queue[0].url);
            // An event's label has its parentheses turned into brackets.
            Assert.Contains(Installer + "s1141616114finishs1141616114ok%5b1%5d", queue[1].url);
            Assert.Contains(InstallerAgent, queue[1].url);
            Assert.Contains(Installer2 + "s1141613827langs1141613827pt", queue[2].url);
            Assert.Contains(InstallerAgent, queue[2].url);
        }

        [Fact]
        public void TooFewArgumentsDoNothing()
        {
            Assert.Equal(0, Run());
            Assert.Equal(0, Run(Navigation, "app", "home"));
            Assert.Equal(0, Run(Event, "app"));
            Assert.Equal(0, Run(Variable));
            Assert.Equal(0, Run("unknown", "a", "b", "c"));
            Assert.False(Directory.Exists(Path.Combine(home, "Cache")));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Key));
        }

        [Fact]
        public void TheQueueDropsTheOldestAndExpiredReportsAndPodiumIsNotQueued()
        {
            List<ReportElement> queue = Enumerable.Range(0, 25).Select(i => new ReportElement { browser = "app", url = "r" + i, timestamp = DateTime.Now }).ToList();
            queue[1].timestamp = DateTime.Now.AddDays(-2);
            Directory.CreateDirectory(cache);
            using (StreamWriter writer = new StreamWriter(Path.Combine(cache, "fb")))
            {
                new XmlSerializer(typeof(List<ReportElement>)).Serialize(writer, queue);
            }
            string before = File.ReadAllText(Path.Combine(cache, "fb"));
            Run(Event, "Podium", "click", "download");
            Assert.Equal(before, File.ReadAllText(Path.Combine(cache, "fb")));

            Run(Event, "app", "click", "download");
            queue = Queue();
            Assert.Equal(Enumerable.Range(2, 23).Select(i => "r" + i), queue.Take(23).Select(report => report.url));
            Assert.Equal(24, queue.Count);
            Assert.Contains("clicks1141616114download", queue[23].url);
        }
    }
}
