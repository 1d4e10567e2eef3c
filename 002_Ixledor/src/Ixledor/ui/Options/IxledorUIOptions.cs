/*
 * Holds the UI preference values as public fields and sets their defaults in the constructor:
 * every show flag starts true, the seen flags start false, height and width start at zero, and the
 * theme depends on the running Windows version.
 */
using System;
using Ixledor.Library.Types;
using Ixledor.Library;

namespace Ixledor.ui.Options
{
    public class IxledorUIOptions
    {
        public bool showAdspace;
        public bool showPopups;
        public bool showNoInternetWarning;
        public bool showInternetDisconnectWarning;
        public bool showNoSharingWarning;
        public bool showSlowInternetWarning;
        public bool show3GMessage;
        public bool showSpeedifyMessage;
        public int height;
        public int width;
        public bool hasSeenTutorial;
        public bool showPassword;
        public bool seenFirstClientNag;
        public SaveableDictionary<string, bool> cboxStates;
        public DateTime lastPeriodic;
        public string theme;

        public IxledorUIOptions()
        {
            showAdspace = true;
            showPopups = true;
            showNoInternetWarning = true;
            showInternetDisconnectWarning = true;
            showNoSharingWarning = true;
            showSlowInternetWarning = true;
            show3GMessage = true;
            showSpeedifyMessage = true;
            height = 0;
            width = 0;
            hasSeenTutorial = false;
            showPassword = true;
            // Starts empty, so no key has a stored value until one is added.
            cboxStates = new SaveableDictionary<string, bool>();
            seenFirstClientNag = false;
            // Local clock time taken when the object is built, not UTC.
            lastPeriodic = DateTime.Now;
            // Windows 10 or later gets the Win10Light theme; older systems fall back to DEFAULT.
            if (OS.IsAtLeastWin10())
            {
                theme = AppThemes.Win10Light;
            }
            else
            {
                theme = AppThemes.DEFAULT;
            }
        }
    }
}
