using System.Collections.Specialized;
using log4net;

namespace Ixledor.gopher
{
	/// <summary>
	/// The product's web flows, as the tray program calls them: activation (DoAct), the licence
	/// check at start (DoLC), install and licence reports (DoLi, DoLL), log-in (DoLo), the
	/// notices the server answers on (DoN), the store (DoStore) and the update check (DoUpdate).
	/// Each asks the product's web server and logs its answer.
	/// </summary>
	public static class Lib
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Lib));

		public static void DoAct(NameValueCollection data)
		{
			log.Info(GopherServer.Activate(data) ? "Activation accepted" : "Activation refused");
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
			log.Info(GopherServer.IsPaid(data) ? "Store: paid" : "Store: not paid");
		}

		public static void DoUpdate(bool interactive, NameValueCollection data)
		{
			string update = GopherServer.FindUpdate();
			log.Info(update == null ? "No update found" : "Update found: " + update);
		}
	}
}
