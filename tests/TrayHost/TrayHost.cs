using System;
using Ixledor.Tests.Tray;

/// <summary>
/// Runs the tray job named by its argument (Ixledor.Tests.Tray.InProgram) and prints what came
/// back, or FAILED and the exception. It ends with Environment.Exit, so no thread of the tray
/// program's keeps it alive.
/// </summary>
public static class TrayHost
{
    public static void Main(string[] args)
    {
        int code = 0;
        try
        {
            Console.WriteLine(new InProgram().Do(args[0]));
        }
        catch (Exception e)
        {
            Console.WriteLine("FAILED " + (e.InnerException ?? e));
            code = 1;
        }
        Console.Out.Flush();
        Environment.Exit(code);
    }
}
