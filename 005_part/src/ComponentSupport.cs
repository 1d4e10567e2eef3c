using System.ComponentModel;

// The obfuscator's hook that InstallerForm.Site calls when a designer gives the form a site. The
// form needs nothing from it, so it does nothing.
internal static class ComponentSupport
{
    internal static void RegisterSite(ISite site)
    {
    }
}
