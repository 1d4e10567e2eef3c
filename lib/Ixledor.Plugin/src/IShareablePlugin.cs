using System.Net.NetworkInformation;

namespace Ixledor.Plugin
{
    /// <summary>An adapter that a service plug-in offers for sharing.</summary>
    public class PluggableAdapter
    {
        public string Name;
        public string GUID;
        public string Ip;
        public string Mac;
        public NetworkInterfaceType Medium;
        public long Speed;
        public bool hasInternet;
        public bool WarnNoInternet;
        public bool isRestricted;
        public IDialerPlugin dialerInterface;
        public IShareablePlugin shareableInterface;
    }

    /// <summary>A service plug-in that brings its own adapters and takes part in sharing start-up and shut-down.</summary>
    public interface IShareablePlugin
    {
        void OnHasInternet(bool hasInternet);

        bool PreStartup(PluggableAdapter adapter);

        bool PostStartup(PluggableAdapter adapter);

        bool PreShutdown(PluggableAdapter adapter);

        bool PostShutdown(PluggableAdapter adapter);

        PluggableAdapter[] GetAdapters();

        string GetLastError();
    }

    /// <summary>A service plug-in whose adapters dial a connection.</summary>
    public interface IDialerPlugin
    {
        bool IsOkToPause(PluggableAdapter adapter);

        bool ShouldStop();

        void OnIdle(PluggableAdapter adapter, bool isIdle);

        void OnClientConnect(PluggableAdapter adapter, int numConnectedClients);
    }
}
