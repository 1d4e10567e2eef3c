/// <summary>The members of TrayApplication that its other files call.</summary>
internal sealed partial class TrayApplication
{
    /// <returns>The running tray application, as the plug-in host names it; null before it is made.</returns>
    public static TrayApplication getForm()
    {
        return GetInstance();
    }

    /// <summary>After the licence or the cached pages changed: the window reads the service's state again.</summary>
    private void RunBackgroundRefresh()
    {
        if (MainWindow != null)
        {
            MainWindow.RefreshFromService();
        }
    }

    /// <summary>A click on a notification opens the window, as a click on a balloon does.</summary>
    private void OnToastActivated()
    {
        if (MainWindow != null)
        {
            MainWindow.RequestShowMainWindow();
        }
    }

    /// <summary>What the arguments of a start ask the running window to do, on its UI thread.</summary>
    private sealed partial class SingleInstanceApp
    {
        private static void ShowMainWindow(MainForm window)
        {
            window.ShowMainWindow();
        }

        /// <summary>Opens the window on the tab named by the path's first part ("clients/").</summary>
        private static void OpenTarget(MainForm window, string target)
        {
            window.SelectTabByName(target.TrimEnd('/'), true);
        }

        private static void ShowStatusWindow(MainForm window)
        {
            window.RequestShowMainWindow();
        }

        private static void OpenMainWindow(MainForm window)
        {
            window.ShowAndActivate();
        }
    }
}
