/*
 * Supplies the host with an icon for each local network adapter whose description marks it as one
 * of two virtual adapter kinds. Its plugin identity properties return fixed strings and a fixed
 * GUID. The host assigns Host, each constructed instance replaces the static Instance, and
 * DeviceIcons rescans the interfaces on every call.
 */
using Ixledor.Plugin;
using Ixledor.Plugin.Settings;
using Ixledor.Plugin.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Ixledor.Switchboard
{
    public class DeviceIcon : IDeviceIconPlugin
    {
        /// <summary>
        /// Null until a DeviceIcon is constructed; after several constructions it refers to the
        /// latest one.
        /// </summary>
        public static DeviceIcon  Instance { get { return _instance; } }

        /// <summary>
        /// Fixed identifier returned by GUID, so the plugin keeps the same identity across runs.
        /// </summary>
        internal static Guid myGuid = new Guid("24DC5A6C-54E5-4D22-8F9D-32E0EDE7512C");

        private delegate void dummy();
        private IClientPluginHost myHost;
        private static DeviceIcon _instance = null;

        #region IClientPlugin Members

        public IClientPluginHost Host
        {
            get { return myHost; }
            set { myHost = value; }
        }

        public void Initialize() { }

        public void Dispose() { }


        public void SettingChanged(PluginSetting setting)
        {

        }

        #endregion IClientPlugin Members

        #region IPluginBase Members

        string myName = "Switchboard";

        public string Name { get { return myName; } }

        string myDescription = "Switchboard Device Icon";

        public string Description { get { return myDescription; } }

        string myAuthor = "Ixledor";

        public string Author { get { return myAuthor; } }

        string myVersion = "1.0.0";

        public string Version { get { return myVersion; } }

        public Guid GUID { get { return myGuid; } }

        #endregion IPluginBase Members

        public DeviceIcon()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns pairs of interface Id and icon, or an empty list when no adapter matches. Each
        /// matching adapter gets its own new Bitmap read from the embedded resource.
        /// </summary>
        public List<Tuple<string, Image>> DeviceIcons()
        {
            List<Tuple<string, Image>> results = new List<Tuple<string, Image>>();

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // The description is lowercased first, so the prefix match ignores case.
                if (ni.Description.ToLower().StartsWith("ixledor switchboard virtual adapter")
                || ni.Description.ToLower().StartsWith("speedify virtual adapter"))
                {
                    Assembly assembly = Assembly.GetAssembly(typeof(DeviceIcon));
                    Tuple<string, Image> result = new Tuple<string, Image>(ni.Id, new Bitmap(assembly.GetManifestResourceStream("Ixledor.Switchboard.switchboard_device.png")));
                    results.Add(result);
                }
            }
            return results;
        }

    }
}
