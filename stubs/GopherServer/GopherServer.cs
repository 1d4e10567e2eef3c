// Stand-in for the product's web server behind Ixledor.gopher (licence activation, the store, the
// update check and the notices it takes), compiled into lib/Ixledor.gopher. It is a licence and
// billing server, so it is not rebuilt: activation and log-in are always refused, the store always
// answers unpaid, no update is ever found, and reports are taken and dropped.
using System.Collections.Specialized;

namespace Ixledor.gopher
{
	internal static class GopherServer
	{
		public static bool Activate(NameValueCollection data)
		{
			return false;
		}

		public static bool IsPaid(NameValueCollection data)
		{
			return false;
		}

		public static string FindUpdate()
		{
			return null;
		}

		public static void Report(string name)
		{
		}
	}
}
