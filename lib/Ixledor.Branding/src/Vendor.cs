namespace Ixledor.Branding
{
    /// <summary>The product's maker, as the plug-ins name it (011 names itself "Ixledor" too).</summary>
    public static class Vendor
    {
        public const string SHORTNAME = "Ixledor";
    }
}
