using System;
using System.Windows.Forms;

/// <summary>The start of the startup-options program: it shows the page.</summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.Run(new HotspotStartupOptions());
    }
}
