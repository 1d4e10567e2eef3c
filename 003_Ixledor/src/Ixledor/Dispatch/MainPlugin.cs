using Ixledor.Plugin;
using Ixledor.Plugin.Settings;
using Ixledor.Plugin.UI;
using log4net;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// Plugin loaded by the host. It reports its identity, supplies one device icon and loads
    /// stored settings on Initialize.
    /// </summary>
    public class MainPlugin : IClientPlugin, IDeviceIconPlugin
    {
        /// Logging mechanism
        private static readonly ILog LOG = LogManager.GetLogger(typeof(MainPlugin));

        /// Unique identifier of the plugin.
        internal static Guid PluginGuid = new Guid("410c9063-4710-406f-9259-953eced792d8");

        private string PLUGIN_NAME = StringDecoder.Decode(1035174343);
        private string PLUGIN_DESCRIPTION = StringDecoder.Decode(1035174231);
        private string PLUGIN_AUTHOR = StringDecoder.Decode(1035174173);
        private string PLUGIN_VERSION = StringDecoder.Decode(1035174273);

        private static MainPlugin s_instance_reference = null;
        public static MainPlugin Instance { get { return s_instance_reference; } }

        #region IPlugin

        /// This plugin should maintain this property via Host.CurrentDevice. Never set this property directly - Ixledor will do it for you.
        public IClientPluginHost Host { set; get; }

        /// 
        /// The constructor for the plugin.
        /// Statically initializes the instance to this plugin instance.
        /// 
        public MainPlugin()
        {
            // Each construction overwrites the static reference, so Instance returns the most
            // recently constructed plugin and is null until one exists.
            s_instance_reference = this;
        }

        /// Called when the plugin should initialize.
        public void Initialize()
        {
            string first, second;
            // Load runs whatever this call returns. The out parameters are always assigned, but
            // they may hold no usable data.
            LicenseStore.TryLoadLicenseFields(out first, out second);
            // The arguments go in the opposite order to the out parameters above, second before
            // first; keep this order when editing either call.
            ProductCatalog.LoadFromResource().BuildRecord(second, first);
        }

        /// Called when the plugin should dispose of all resources and processes.
        public void Dispose()
        {
        }

        /// Called by Ixledor when a plugin setting is programmatically changed.
        /// Always called from a background thread.
        public void SettingChanged(PluginSetting setting)
        {
        }

        /// Returns the plugin's human-readable name.
        public string Name { get { return PLUGIN_NAME; } }

        /// Returns a very brief description of the plugin.
        public string Description { get { return PLUGIN_DESCRIPTION; } }

        /// Returns the plugin's author.
        public string Author { get { return PLUGIN_AUTHOR; } }

        /// Returns the plugin's version.
        public string Version { get { return PLUGIN_VERSION; } }

        /// Returns the GUID of the plugin.
        public Guid GUID { get { return PluginGuid; } }


        /// <summary>
        /// Each call builds a new list holding one new Bitmap, keyed by the device image GUID.
        /// </summary>
        public List<Tuple<string, Image>> DeviceIcons()
        {
            List<Tuple<string, Image>> icons = new List<Tuple<string, Image>>();

            var assembly = Assembly.GetAssembly(typeof(MainPlugin));
            // If the resource is not found the stream is null and the Bitmap constructor throws.
            // The stream is left open because a Bitmap needs its stream for its whole lifetime.
            var bitmap = new Bitmap(assembly.GetManifestResourceStream(StringDecoder.Decode(1035181259)));
            var tuple = new Tuple<string, Image>(Dispatch.DEVICE_IMAGE_GUID.ToString(), bitmap);
            icons.Add(tuple);
            return icons;
        }

        #endregion

        private delegate void ActionHandler();
    }
}
