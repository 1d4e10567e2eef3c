namespace Ixledor.Library.UrlServices
{
    /// <summary>The parts of the product's web addresses: scheme, support path and the query that names this install.</summary>
    public static class UrlDecoration
    {
        public const string HttpPath = "https://";
        public const string SupportPath = "/support/";

        /// <summary>The query naming this machine and, with personal, its user.</summary>
        public static string GetUrlVariables(bool personal)
        {
            string query = "?id=" + System.Uri.EscapeDataString(SystemFunctions.FetchSystemUUID(true));
            return personal ? query + "&user=" + System.Uri.EscapeDataString(System.Environment.UserName) : query;
        }
    }

    public static class TrackingQuery
    {
        /// <summary>The campaign part of the query, naming this program as the source.</summary>
        public static string AppSpecificUtm()
        {
            return "&utm_source=" + System.Uri.EscapeDataString(System.AppDomain.CurrentDomain.FriendlyName);
        }
    }
}
