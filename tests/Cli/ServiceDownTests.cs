using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixledor.Tests.Cli
{
    /// <summary>The CLI with no service to answer it (the stand-in runs only for CommandLineRunnerTests).</summary>
    public class ServiceDownTests
    {
        [Fact]
        public void CommandsGiveTheGenericErrorAndStatusItsOwnText()
        {
            var result = CommandLineRunnerTests.Run(CommandLineRunnerTests.Clients);
            Assert.Equal(1, result.Code);
            Assert.Equal(3477078016u, (uint)JToken.Parse(result.Output)["err"]["errorCode"]);
            Assert.Equal("s2140608278", CommandLineRunnerTests.Run(CommandLineRunnerTests.Status).Output);
        }
    }
}
