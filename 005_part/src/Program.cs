using System;
using System.Windows.Forms;

internal static class Program
{
    // The driver installer's start, which no file held: it opens the installer window with the
    // program's arguments.
    [STAThread]
    private static void Main(string[] args)
    {
        Application.Run(new InstallerForm(string.Join(" ", args)));
    }
}
