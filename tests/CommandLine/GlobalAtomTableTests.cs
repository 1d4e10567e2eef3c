using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Ixledor.Tests.CommandLine
{
    public class GlobalAtomTableTests
    {
        private readonly Dictionary<string, string> env = new Dictionary<string, string>
        {
            ["KERNEL32_ATOM_TABLE"] = Path.Combine(ProgramRunner.NewTempFolder(), "atoms"),
        };

        private (int Code, string Output) Run(params string[] args)
        {
            return ProgramRunner.Run(ProgramRunner.Exe("007_GlobalAtomTable", "GlobalAtomTable.exe"), env, args);
        }

        [Fact]
        public void SetIsSeenByCheckInTheNextProcessAndDeleteRemovesIt()
        {
            Assert.Equal((0, "Atom first added\n"), Run("Set", "first"));
            Assert.Equal((0, "Atom second added\n"), Run("Set", "second"));
            Assert.Equal((2, "Atom first exists\n"), Run("Check", "first"));
            Assert.Equal((0, "Atom first deleted\n"), Run("Delete", "first"));
            Assert.Equal((0, "Atom first does not exist\n"), Run("Check", "first"));
            Assert.Equal((2, "Atom second exists\n"), Run("Check", "second"));
        }

        [Fact]
        public void RefusesAnExistingSetAMissingDeleteAndAWrongArgumentCount()
        {
            Run("Set", "taken");
            Assert.Equal((2, "Atom taken exists\n"), Run("Set", "taken"));
            Assert.Equal((3, "Atom missing does not exist\n"), Run("Delete", "missing"));
            Assert.Equal(1, Run("Check").Code);
            Assert.Equal(1, Run("Set", "a", "b").Code);
        }
    }
}
