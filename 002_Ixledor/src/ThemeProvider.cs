/// <summary>
/// Fetches the current hotspot theme for the product name, passing a variant key only in alternate
/// rollover mode and an empty string otherwise.
/// </summary>
public sealed class ThemeProvider
{
    public static IxledorTheme.HotspotTheme.Theme GetTheme()
    {
        return ((IxledorTheme.HotspotTheme.Theme)
                Ixledor.Branding.ThemeFactory.GetCurrentTheme(
                    (AppInfoProvider.GetInstance().IsAlternateRollover()? StringLookup.Get(1249661880):string.Empty),
                    ProductCatalog.LoadFromResource().GetProductName()));
    }
}
