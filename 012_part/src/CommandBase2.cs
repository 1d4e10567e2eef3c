using System;
using System.Reflection;

/// <summary>
/// The base of the commands. A command names itself, gives its help text and runs in one of two
/// forms: GetCommandName(), GetCommandHelp() and Execute(string[]), or ServiceName, DisplayName()
/// and Run(string[]); the base finds whichever the command has.
/// </summary>
internal abstract class CommandBase2
{
	public string Name
	{
		get { return (string)Call(new object[0], "GetCommandName", "get_ServiceName"); }
	}

	public string Help
	{
		get { return (string)Call(new object[0], "GetCommandHelp", "DisplayName"); }
	}

	public object Invoke(string[] args)
	{
		return Call(new object[] { args }, "Execute", "Run");
	}

	private object Call(object[] args, params string[] names)
	{
		foreach (string name in names)
		{
			MethodInfo method = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
			if (method != null)
			{
				try
				{
					return method.Invoke(this, args);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException;
				}
			}
		}
		throw new MissingMethodException(GetType().Name, names[0]);
	}
}
