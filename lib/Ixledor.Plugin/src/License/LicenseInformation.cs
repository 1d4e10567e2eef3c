namespace Ixledor.Plugin.License
{
    /// <summary>One third-party licence a plug-in names.</summary>
    public struct LicenseInformation
    {
        public string author;
        public string company;
        public string product;
        public string licenseName;
        public string licenseText;
    }
}
