using System;
using Ixledor.Library;
using Ixledor.LibTongue;

/// <summary>The bodies of MainMenuBuilder's worker classes.</summary>
internal sealed partial class MainMenuBuilder
{
    private sealed partial class NetworkConnectionsLauncher
    {
        /// <summary>Opens the system's network connections window; it runs on its own thread, so failures are logged here.</summary>
        public void Launch()
        {
            try
            {
                Commands.Start("control", "ncpa.cpl", null);
            }
            catch (Exception ex)
            {
                DEBUG.Error("Could not open the network connections", ex);
            }
        }
    }

    private sealed partial class LanguageSwitcher
    {
        /// <summary>Chooses the language, then the menus and the window are built again in it.</summary>
        public void SwitchLanguage()
        {
            Tongue.SetCulture(tongue == null ? null : tongue.CultureCode);
            // This runs on the menu click's own thread; the menus are rebuilt on the window's
            // thread, since the menu strip may have no handle through which RebuildMenus posts itself.
            MainForm form = MainForm.GetInstance();
            if (form != null && form.IsHandleCreated && form.InvokeRequired)
            {
                form.BeginInvoke(new RebuildMenusInvoker(Rebuild));
                return;
            }
            Rebuild();
        }

        private static void Rebuild()
        {
            MainMenuBuilder.GetInstance().RebuildMenus();
            if (MainForm.GetInstance() != null)
            {
                MainForm.GetInstance().ReloadLayout();
            }
        }
    }
}
