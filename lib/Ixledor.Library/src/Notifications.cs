namespace Ixledor.Library
{
    /// <summary>
    /// The system's toast notifications (Windows 10 and later). No system here shows them, so
    /// ShowToast reports that none was shown and callers use their tray balloon instead.
    /// </summary>
    public static class Notifications
    {
        public delegate void ToastActivated();

        public static bool ShowToast(string title, string message, string appId, string iconPath, ToastActivated activated)
        {
            return false;
        }
    }
}
