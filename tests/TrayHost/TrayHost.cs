using System;
using Ixledor.Tests.Tray;

/// <summary>
/// Runs the tray job named by its argument (Ixledor.Tests.Tray.InProgram) and prints what came
/// back, or FAILED and the exception. Then it kills itself: Mono's exit can wait a long time on
/// the tray program's threads (its file watchers sit in native reads).
/// </summary>
public static class TrayHost
{
    public static void Main(string[] args)
    {
        try
        {
            Console.WriteLine(new InProgram().Do(args[0]));
        }
        catch (Exception e)
        {
            Console.WriteLine("FAILED " + (e.InnerException ?? e));
        }
        Console.Out.Flush();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
