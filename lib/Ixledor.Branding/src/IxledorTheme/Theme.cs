using System.Drawing;
using System.Windows.Forms;

namespace IxledorTheme
{
    /// <summary>
    /// The product's look: plain colours and its images (missing art: blank placeholders of the
    /// sizes the windows show them at). URLModifier is the rollover code that the windows add to
    /// the query of the links they build.
    /// </summary>
    public abstract class Theme : Ixledor.Branding.Theme
    {
        private static readonly Image Blank16 = new Bitmap(16, 16);
        private static readonly Image Blank32 = new Bitmap(32, 32);

        protected Theme(string rollover)
            : base(rollover)
        {
        }

        public virtual string SsidExtension
        {
            get
            {
                return string.Empty;
            }
        }

        public string URLModifier
        {
            get
            {
                return Rollover;
            }
        }

        public FlatStyle ButtonStyle
        {
            get
            {
                return FlatStyle.Flat;
            }
        }

        public Color ColorBackDark { get { return Color.FromArgb(45, 45, 48); } }
        public Color ColorBackLight { get { return Color.White; } }
        public Color ColorBackOffDark { get { return Color.FromArgb(62, 62, 66); } }
        public Color ColorButton { get { return Color.FromArgb(230, 230, 230); } }
        public Color ColorButtonBack { get { return Color.FromArgb(230, 230, 230); } }
        public Color ColorButtonBorder { get { return Color.FromArgb(170, 170, 170); } }
        public Color ColorCheckButtonActiveBack { get { return Color.FromArgb(204, 232, 255); } }
        public Color ColorCheckButtonBorder { get { return Color.FromArgb(170, 170, 170); } }
        public Color ColorCheckButtonHoverBack { get { return Color.FromArgb(229, 243, 255); } }
        public Color ColorFontDark { get { return Color.Black; } }
        public Color ColorFontLight { get { return Color.White; } }
        public Color ColorFontMedium { get { return Color.FromArgb(0, 153, 255); } }
        public Color ColorFontInput { get { return Color.Black; } }
        public Color ColorFontButton { get { return Color.Black; } }
        public Color ColorNewsFont { get { return Color.FromArgb(64, 64, 64); } }
        public Color ColorNewsHeader { get { return Color.FromArgb(0, 102, 204); } }
        public Color ColorSettingBorder { get { return Color.FromArgb(170, 170, 170); } }
        public Color ColorTabActive { get { return Color.WhiteSmoke; } }
        public Color ColorTabInactive { get { return Color.FromArgb(195, 213, 221); } }
        public Color ColorTabFontActive { get { return Color.Black; } }
        public Color ColorTabFontInactive { get { return Color.FromArgb(64, 64, 64); } }

        public Image RefreshDefault { get { return Blank16; } }
        public Image RefreshOver { get { return Blank16; } }
        public Image RefreshDown { get { return Blank16; } }
        public Image RefreshProgress { get { return Blank16; } }
        public Image ListExpandDefault { get { return Blank16; } }
        public Image ListExpandOver { get { return Blank16; } }
        public Image ListExpandDown { get { return Blank16; } }
        public Image ListCollapseDefault { get { return Blank16; } }
        public Image ListCollapseOver { get { return Blank16; } }
        public Image ListCollapseDown { get { return Blank16; } }
        public Image AccessInternetEnabled { get { return Blank16; } }
        public Image AccessInternetDisabled { get { return Blank16; } }
        public Image AccessLocalEnabled { get { return Blank16; } }
        public Image AccessLocalDisabled { get { return Blank16; } }
        public Image NewsRss { get { return Blank32; } }
    }
}
