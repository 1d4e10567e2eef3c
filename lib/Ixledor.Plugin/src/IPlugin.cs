using System;
using Ixledor.Plugin.Settings;

namespace Ixledor.Plugin
{
    /// <summary>What every plug-in tells about itself.</summary>
    public interface IPluginBase
    {
        string Name { get; }
        string Description { get; }
        string Author { get; }
        string Version { get; }
        Guid GUID { get; }
    }

    /// <summary>A plug-in that the loader creates and starts, and the host stops.</summary>
    public interface IPlugin : IPluginBase
    {
        /// <summary>Called by the loader once the host is set.</summary>
        void Initialize();

        void Dispose();

        /// <summary>Called by the host when one of the plug-in's settings is changed.</summary>
        void SettingChanged(PluginSetting setting);
    }

    /// <summary>A plug-in of the tray program.</summary>
    public interface IClientPlugin : IPlugin
    {
        IClientPluginHost Host { get; set; }
    }

    /// <summary>A plug-in of the service.</summary>
    public interface IServerPlugin : IPlugin
    {
        IServerPluginHost Host { get; set; }
    }

    /// <summary>Lists the third-party licences a plug-in ships with.</summary>
    public interface ILicensePlugin : IPluginBase
    {
        License.LicenseInformation[] GetLicenses();
    }
}
