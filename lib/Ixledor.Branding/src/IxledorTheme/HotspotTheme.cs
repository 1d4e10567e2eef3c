namespace IxledorTheme.HotspotTheme
{
    /// <summary>
    /// The hotspot program's default theme (the free product), and the base of its editions'
    /// themes. NameStartup is the name of the program's start-up entry.
    /// </summary>
    public class Theme : IxledorTheme.Theme
    {
        public Theme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName
        {
            get
            {
                return "Free";
            }
        }

        public string NameStartup
        {
            get
            {
                return NameShort;
            }
        }
    }

    public class ProTheme : Theme
    {
        public ProTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Pro"; } }
        public override string NameLicenseDisplay { get { return "Pro"; } }
        public override string NameLong { get { return "Ixledor Hotspot Pro"; } }
        public override bool ShowBanners { get { return false; } }
    }

    public class MaxTheme : Theme
    {
        public MaxTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Max"; } }
        public override string NameLicenseDisplay { get { return "Max"; } }
        public override string NameLong { get { return "Ixledor Hotspot Max"; } }
        public override bool ShowBanners { get { return false; } }
    }

    public class EvaluationTheme : Theme
    {
        public EvaluationTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Evaluation"; } }
        public override string NameLicenseDisplay { get { return "Evaluation"; } }
        public override string NameLong { get { return "Ixledor Hotspot Evaluation"; } }
    }

    /// <summary>
    /// The Lite editions put their extension in front of the network name.
    /// </summary>
    public class LiteTheme : Theme
    {
        public LiteTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Lite"; } }
        public override string NameLicenseDisplay { get { return "Lite"; } }
        public override string NameLong { get { return "Ixledor Hotspot Lite"; } }
        public override string SsidExtension { get { return "Ixledor-"; } }
    }

    public class LitePlusTheme : LiteTheme
    {
        public LitePlusTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Lite Plus"; } }
        public override string NameLicenseDisplay { get { return "Lite Plus"; } }
        public override string NameLong { get { return "Ixledor Hotspot Lite Plus"; } }
    }

    /// <summary>
    /// The beta builds: each edition's theme with "Beta" added to its names.
    /// </summary>
    public class BetaTheme : Theme
    {
        public BetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }

    public class ProBetaTheme : ProTheme
    {
        public ProBetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Pro Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }

    public class MaxBetaTheme : MaxTheme
    {
        public MaxBetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Max Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }

    public class EvaluationBetaTheme : EvaluationTheme
    {
        public EvaluationBetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Evaluation Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }

    public class LiteBetaTheme : LiteTheme
    {
        public LiteBetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Lite Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }

    public class LitePlusBetaTheme : LitePlusTheme
    {
        public LitePlusBetaTheme(string rollover = null)
            : base(rollover)
        {
        }

        public override string ProductName { get { return "Lite Plus Beta"; } }
        public override string NameLong { get { return base.NameLong + " Beta"; } }
    }
}
