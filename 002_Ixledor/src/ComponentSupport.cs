using System.ComponentModel;

// The obfuscator's hook that the controls' Site setters call when a designer gives them a site
// (005 has the same hook). The controls need nothing from it, so it does nothing.
internal static class ComponentSupport
{
    internal static void Register(ISite site) { }
    internal static void RegisterSite(ISite site) { }
    internal static void ApplySite(ISite site) { }
}
