using Microsoft.Win32;
using Xunit;

namespace Ixledor.Tests.CommandLine
{
    public class ServicePropertiesTests
    {
        private const string ServiceKey = @"SYSTEM\CurrentControlSet\Services\Ixledor";

        [Fact]
        public void SetsTheServiceToStartAutomaticallyOnlyWhenItIsInstalled()
        {
            string exe = ProgramRunner.Exe("008_ServiceProperties", "ServiceProperties.exe");
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
            // WMI's answer for a service that is not there is a failure the program reports.
            Assert.NotEqual(0, ProgramRunner.Run(exe, null).Code);
            Assert.Null(Registry.LocalMachine.OpenSubKey(ServiceKey));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                key.SetValue("Start", 3, RegistryValueKind.DWord);
            }
            Assert.Equal(0, ProgramRunner.Run(exe, null).Code);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServiceKey))
            {
                Assert.Equal(2, key.GetValue("Start"));
            }
        }
    }
}
