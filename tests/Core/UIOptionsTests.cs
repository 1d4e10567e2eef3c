using System;
using System.IO;
using Ixledor.ui.Options;
using Xunit;

namespace Ixledor.Tests.Core
{
    public class UIOptionsTests
    {
        // The options file's name is made of hidden strings around the user name.
        private static readonly string OptionsFile = Ixledor.Library.Directories.Settings("s1249652398") + "s-671074288" + Environment.UserName + "s-671074296";

        public UIOptionsTests()
        {
            Assert.NotNull(CoreHome.Folder);
        }

        [Fact]
        public void SavedOptionsAreReadAtTheNextStart()
        {
            IxledorUIOptions options = UIOptionsStore.GetOptions();
            options.showPopups = false;
            options.width = 640;
            options.cboxStates["connected"] = false;
            UIOptionsStore.SaveCurrentOptions();
            Assert.True(UIOptionsStore.HasStoredOptions());

            // A new application domain runs the store's static constructor again, as a new start does.
            AppDomain next = AppDomain.CreateDomain("next start", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(UIOptionsTests).Assembly.Location) });
            try
            {
                NextStart reader = (NextStart)next.CreateInstanceAndUnwrap(typeof(NextStart).Assembly.FullName, typeof(NextStart).FullName);
                Assert.Equal("False 640 False", reader.Options());
            }
            finally
            {
                AppDomain.Unload(next);
            }
        }

        [Fact]
        public void AnUnreadableFileIsNoStoredOptions()
        {
            UIOptionsStore.SaveCurrentOptions();
            File.WriteAllText(OptionsFile, "<broken");
            Assert.False(UIOptionsStore.HasStoredOptions());
        }

        public sealed class NextStart : MarshalByRefObject
        {
            public string Options()
            {
                IxledorUIOptions options = UIOptionsStore.GetOptions();
                return options.showPopups + " " + options.width + " " + options.cboxStates["connected"];
            }
        }
    }
}
