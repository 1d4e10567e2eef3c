/// <summary>
/// The feature gates of the product (ProductCatalog's constructor registers them as features 2 to
/// 19). Their bodies were virtualized with the licence data that said which edition opens which
/// feature; written in plain C#, each opens only for a catalog whose serial has been checked and
/// accepted (LicenseManager2.validationPassed), so unlicensed every feature stays closed.
/// </summary>
internal sealed partial class ProductCatalog
{
    private sealed partial class DelegateCache
    {
        private static bool Licensed(ProductBase catalog)
        {
            return catalog.IsChecked && LicenseManager2.validationPassed;
        }

        internal bool bru(ProductBase catalog) { return Licensed(catalog); }

        internal bool brv(ProductBase catalog) { return Licensed(catalog); }

        internal bool brw(ProductBase catalog) { return Licensed(catalog); }

        internal bool brx(ProductBase catalog) { return Licensed(catalog); }

        internal bool bry(ProductBase catalog) { return Licensed(catalog); }

        internal bool brz(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsa(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsb(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsc(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsd(ProductBase catalog) { return Licensed(catalog); }

        internal bool bse(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsf(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsg(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsh(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsi(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsj(ProductBase catalog) { return Licensed(catalog); }

        internal bool bsk(ProductBase catalog) { return Licensed(catalog); }
    }
}
