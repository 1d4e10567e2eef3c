/// <summary>The names of the window themes a user can pick; options keep the name.</summary>
internal static class AppThemes
{
    public const string DEFAULT = "Default";
    public const string Win10Light = "Win10Light";
}
