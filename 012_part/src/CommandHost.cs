/*
 * Lazily creates one shared Context that every interpreter wraps, and caches a manifest resource
 * stream separately for each thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class CommandHost 
{
    private static Context store;
    [ThreadStatic]
    private static Stream resourceStream;

    /// <summary>
    /// Synchronized, so concurrent first calls create only one Context; every call still returns a
    /// new ILInterpreter over it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public static ILInterpreter GetStore()
    {
        if (CommandHost.store == null)
        {
            CommandHost.store = new Context();
        }
        return new ILInterpreter(CommandHost.store);
    }
	
	public static Stream GetResourceStream()
	{
		if(CommandHost.resourceStream == null)
		{
			CommandHost.resourceStream = typeof(CommandHost).Assembly.GetManifestResourceStream("90641b8588f14b61a4f12de1f2dd8fc1");
		}
		return CommandHost.resourceStream;
	}
}
