namespace Ixledor.UiElements
{
    /// <summary>
    /// Font family names the product's windows are drawn with. Where a family is not installed,
    /// the system substitutes its default family.
    /// </summary>
    public static class Fonts
    {
        public static readonly string DefaultFont = "Segoe UI";

        public static readonly string DefaultHeaderFont = "Segoe UI Semibold";
    }
}
