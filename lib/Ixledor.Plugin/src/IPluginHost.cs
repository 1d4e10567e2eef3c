using System;

namespace Ixledor.Plugin
{
    /// <summary>What a program that loads plug-ins offers them.</summary>
    public interface IPluginHost
    {
        void LogDebug(IPlugin plugin, string str);

        void LogError(IPlugin plugin, string str);

        void LogError(IPlugin plugin, string str, Exception ex);
    }

    /// <summary>The host of the plug-ins that share the IPC channels.</summary>
    public interface IPluginHostLarge
    {
    }

    /// <summary>The tray program as a host.</summary>
    public interface IClientPluginHost : IPluginHost
    {
    }

    /// <summary>The service as a host.</summary>
    public interface IServerPluginHost : IPluginHost
    {
    }
}
