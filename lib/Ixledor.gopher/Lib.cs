using System.Collections.Specialized;
using System.Windows.Forms;
using Ixledor.LibTongue.Properties;
using log4net;

namespace Ixledor.gopher
{
	/// <summary>
	/// The product's web flows, as the tray program calls them: activation (DoAct), the licence
	/// check at start (DoLC), install and licence reports (DoLi, DoLL), log-in (DoLo), the
	/// notices the server answers on (DoN), the store (DoStore) and the update check (DoUpdate).
	/// Each asks the product's web server and logs its answer; the flows a person starts from the
	/// menus (activation, the store, an update check asked for) also show it.
	/// </summary>
	public static class Lib
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Lib));

		public static void DoAct(NameValueCollection data)
		{
			bool accepted = GopherServer.Activate(data);
			log.Info(accepted ? "Activation accepted" : "Activation refused");
			Tell(accepted ? "The licence was activated." : "The licence server refused the activation.", Resources.MainMenu_ConstructToolsMenu_Activate_License);
		}

		public static void DoLC()
		{
			log.Info(GopherServer.Activate(null) ? "Licence confirmed" : "Licence not confirmed");
		}

		public static void DoLi(string key, string owner)
		{
			GopherServer.Report("install");
		}

		public static void DoLL(string key, string owner)
		{
			GopherServer.Report("licence");
		}

		public static void DoLo(NameValueCollection data)
		{
			log.Info(GopherServer.Activate(data) ? "Logged in" : "Log-in refused");
		}

		public static void DoN(string name, NameValueCollection data)
		{
			GopherServer.Report(name);
		}

		public static void DoN(NameValueCollection data)
		{
			DoN(null, data);
		}

		public static void DoStore(NameValueCollection data)
		{
			bool paid = GopherServer.IsPaid(data);
			log.Info(paid ? "Store: paid" : "Store: not paid");
			Tell(paid ? "The store has a purchase for this computer." : "The store has no purchase for this computer; the product stays unlicensed.", Resources.MainMenu_flowMenu_Upgrade_Now);
		}

		public static void DoUpdate(bool interactive, NameValueCollection data)
		{
			string update = GopherServer.FindUpdate();
			log.Info(update == null ? "No update found" : "Update found: " + update);
			if (interactive)
			{
				Tell(update == null ? "No update was found: this is the latest version." : "An update was found: " + update, Resources.MainMenu_ConstructHelpMenu_Check_for_Updates);
			}
		}

		private static void Tell(string text, string title)
		{
			MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
