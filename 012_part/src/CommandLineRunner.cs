/// <summary>
/// Entry point: hands the command-line arguments unchanged to CommandRunner.Run.
/// </summary>
static class CommandLineRunner
{
	private static void Main(string[] args)
	{
		CommandRunner.Run(args);
	}
}
