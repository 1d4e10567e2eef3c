using System;
using Microsoft.Win32;

namespace Ixledor.UiElements
{
    /// <summary>
    /// Windows 10's tablet mode: IsTabletMode reads the shell's setting, and TabletModeChanged is
    /// raised when a change of the user's preferences switches it. Where the setting does not
    /// exist (older Windows, other systems) the mode is off.
    /// </summary>
    public static class Tablet
    {
        public delegate void TabletModeChangeHandler(bool tabletMode);

        private static TabletModeChangeHandler handlers;
        private static bool lastMode;

        public static bool IsTabletMode
        {
            get
            {
                try
                {
                    object value = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ImmersiveShell", "TabletMode", 0);
                    return value is int && (int)value == 1;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public static event TabletModeChangeHandler TabletModeChanged
        {
            add
            {
                if (handlers == null)
                {
                    lastMode = IsTabletMode;
                    SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
                }
                handlers += value;
            }
            remove
            {
                handlers -= value;
                if (handlers == null)
                {
                    SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
                }
            }
        }

        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            bool mode = IsTabletMode;
            TabletModeChangeHandler current = handlers;
            if (mode != lastMode && current != null)
            {
                lastMode = mode;
                current(mode);
            }
        }
    }
}
