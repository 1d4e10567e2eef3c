using System;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>
/// Runs the command that the first argument names, with all the arguments (the command's name
/// first). A text result is printed as it is, any other as JSON. The exit code is 1 when the
/// command failed or is unknown, else 0; an unknown or missing command prints every command's help.
/// </summary>
internal static class CommandRunner
{
	private static readonly CommandBase2[] Commands = new CommandBase2[]
	{
		new DiagnosticsCommand(), new RegisterCommand(), new KeyInfoCommand(), new KeysCommand(), new OutputCommand(),
		new UpdateCommand(), new EventCommand(), new BackupCommand(), new BootCommand(), new CycleCommand(),
		new EnumCommand(), new Ipv6RoutingCommand(), new PassthroughCommand(), new StealthModeCommand(), new KeyCreateCommand(),
	};

	public static void Run(string[] args)
	{
		foreach (CommandBase2 command in Commands)
		{
			if (args.Length > 0 && string.Equals(args[0], command.Name, StringComparison.OrdinalIgnoreCase))
			{
				object result = command.Invoke(args);
				Console.WriteLine(result as string ?? SimpleJson.SimpleJson.SerializeObject(result));
				ActionResult actionResult = result as ActionResult;
				Environment.ExitCode = actionResult != null && !actionResult.res ? 1 : 0;
				return;
			}
		}
		foreach (CommandBase2 command in Commands)
		{
			Console.WriteLine(command.Help);
		}
		Environment.ExitCode = 1;
	}
}
