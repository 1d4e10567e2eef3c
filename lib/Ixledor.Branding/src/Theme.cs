using System.Drawing;

namespace Ixledor.Branding
{
    /// <summary>
    /// What a product edition is called and shows. A theme is made with the rollover code of the
    /// running installation (empty or null for none); URL-building themes pass it on.
    /// ProductName is the product a theme stands for, which ThemeFactory matches.
    /// </summary>
    public abstract class Theme
    {
        private static Icon appIcon;

        protected Theme(string rollover)
        {
            Rollover = rollover ?? string.Empty;
        }

        protected string Rollover { get; private set; }

        public abstract string ProductName { get; }

        public virtual string NameShort
        {
            get
            {
                return "Ixledor";
            }
        }

        public virtual string NameLong
        {
            get
            {
                return "Ixledor Hotspot";
            }
        }

        public virtual string NameLicenseDisplay
        {
            get
            {
                return "Free";
            }
        }

        public virtual bool ShowUpdateCheck
        {
            get
            {
                return true;
            }
        }

        public virtual bool ShowBanners
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The product's icon (missing art: a blank icon), shared by all themes.
        /// </summary>
        public Icon AppIcon
        {
            get
            {
                if (appIcon == null)
                {
                    appIcon = new Icon(typeof(Theme).Assembly.GetManifestResourceStream("Ixledor.Branding.AppIcon.ico"));
                }
                return appIcon;
            }
        }
    }
}
