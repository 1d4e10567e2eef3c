using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Ixledor.Tests.CommandLine
{
    public class DeviceHelperTests
    {
        // The command words are hidden strings, typed as the tokens of the accessor stand-in.
        private const string Magic = "s1758419056", List = "s1758419044", Filter = "s1758419055", Prefix = "s1758419037";
        private const string Disable = "s1758419013", Enable = "s1758419019", Restart = "s1758419000", Usage = "s1758418964\n";

        private readonly string table = Path.Combine(ProgramRunner.NewTempFolder(), "devices.txt");

        public DeviceHelperTests()
        {
            File.WriteAllLines(table, new[]
            {
                "Wireless " + Filter + " Adapter\tPCI\\VEN_1\t11\t1",
                "Hosted " + Filter + " Virtual\tROOT\\NET\\0001\t12\t0",
                "Mouse\tHID\\VID_2\t13\t1",
                "# a comment line",
            });
        }

        private (int Code, string Output) Run(params string[] args)
        {
            return ProgramRunner.Run(ProgramRunner.Exe("014_part", "DeviceHelper.exe"), new Dictionary<string, string> { ["HH_LIB_DEVICES"] = table }, args);
        }

        private string State(int line)
        {
            return File.ReadAllLines(table)[line].Split('\t')[3];
        }

        [Fact]
        public void ListsTheDevicesWhoseNameHoldsTheFilter()
        {
            Assert.Equal("Wireless " + Filter + " Adapter\n" + Prefix + "PCI\\VEN_1\n" + Prefix + "11\n"
                + "Hosted " + Filter + " Virtual\n" + Prefix + "ROOT\\NET\\0001\n" + Prefix + "12\n", Run(List).Output);
        }

        [Fact]
        public void DisablesEnablesAndRestartsTheNamedDevice()
        {
            Run(Disable, "Mouse");
            Assert.Equal("0", State(2));
            Run(Enable, "Mouse");
            Assert.Equal("1", State(2));
            Run(Restart, "Hosted");
            Assert.Equal("1", State(1));
            Assert.Equal("# a comment line", File.ReadAllLines(table)[3]);
        }

        [Fact]
        public void NoTableListsNoDevice()
        {
            File.Delete(table);
            Assert.Equal((0, ""), Run(List));
        }

        [Fact]
        public void MagicFunctionEnablesTheDisabledDevices()
        {
            Run(Magic);
            Assert.Equal(new[] { "1", "1", "1" }, new[] { State(0), State(1), State(2) });
        }

        [Fact]
        public void UnknownCommandsPrintUsageAndChangeNothing()
        {
            string before = File.ReadAllText(table);
            Assert.Equal(Usage, Run("bogus", "Mouse").Output);
            Assert.Equal(Usage, Run().Output);
            Assert.Equal(before, File.ReadAllText(table));
        }
    }
}
