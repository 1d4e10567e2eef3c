/*
 * Plugin that reports one license record and fixed plugin identity values: name, empty
 * description, vendor author, version and GUID.
 */
using System;
using Ixledor.Library;
using Ixledor.Plugin;
using Ixledor.Plugin.License;

namespace Ixledor.Dispatch
{
    public class LicenseInfo : IPluginBase, ILicensePlugin
    {
        public Ixledor.Plugin.License.LicenseInformation[] GetLicenses()
        {
            // Fully qualified because Ixledor.Dispatch has its own LicenseInformation class, which
            // an unqualified name here would resolve to.
            Ixledor.Plugin.License.LicenseInformation[] licenses = new Ixledor.Plugin.License.LicenseInformation[1];
            // The array has exactly one slot, so only index 0 is filled; the company is left as an
            // empty string.
            licenses[0].author = Strings._L("Alex Example, Sam Sample, Kim Placeholder");
            licenses[0].company = "";
            licenses[0].product = Strings._L("Ixledor Dispatch");
            licenses[0].licenseName = Strings._L("Apache License 2.0");
            licenses[0].licenseText = Strings._L("Please visit - http://www.apache.org/licenses/LICENSE-2.0.html");
            return licenses;
        }

        #region IPluginBase Members

        public string Name
        {
            get { return Strings._L("Dispatch"); }
        }

        public string Description
        {
            get { return ""; }
        }

        public string Author
        {
            // The author is the vendor's short name rather than a literal string.
            get { return Strings._L(Branding.Vendor.SHORTNAME); }
        }

        public string Version
        {
            get { return Strings._L("2.0"); }
        }

        public Guid GUID
        {
            // Builds a new Guid from the same constant on every read, so all reads compare equal;
            // changing the constant changes the plugin's identity.
            get { return new Guid("38A04AC7-CD40-4270-AF4C-5765ECF3FE62"); }
        }

        #endregion
    }
}
