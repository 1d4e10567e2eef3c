/*
 * Keeps UI settings as public fields: message and warning toggles, window size, tutorial, password
 * and nag flags, checkbox states by key, and a timestamp. The constructor sets the defaults,
 * turning every show flag except showPassword's peers on as well as showPassword itself.
 */
using System;
using Ixledor.Library.Types;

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

		public SaveableDictionary<string, bool> cboxStates;

		public bool seenFirstClientNag;

		public DateTime lastPeriodic;

		public IxledorUIOptions()
		{
			this.showAdspace = true;
			this.showPopups = true;
			this.showNoInternetWarning = true;
			this.showInternetDisconnectWarning = true;
			this.showNoSharingWarning = true;
			this.showSlowInternetWarning = true;
			this.show3GMessage = true;
			this.showSpeedifyMessage = true;
			this.height = 0;
			this.width = 0;
			this.hasSeenTutorial = false;
			this.showPassword = true;
			// Starts empty, so checkbox keys appear only after something adds them.
			this.cboxStates = new SaveableDictionary<string, bool>();
			this.seenFirstClientNag = false;
			// Starts at the local time of construction rather than at a past date.
			this.lastPeriodic = DateTime.Now;
		}
	}
}
