namespace Ixledor.Dispatch
{
    /// <summary>The licence state that dispatch.license.state reports, read from 002's product catalog.</summary>
    internal static class CatalogState
    {
        /// <summary>
        /// The code of the last serial checked, as text (ProductBase.BuildRecord: "0" before any
        /// check, "1" no owner, "2" refused, "3" expired, "7" valid).
        /// </summary>
        public static string GetLicenseState(this ProductBase catalog)
        {
            return catalog.GetVersionCode().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
