using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Ixledor.Library.Types;
using log4net;

namespace Ixledor.Plugin.Settings
{
    /// <summary>One named value of a plug-in.</summary>
    public class PluginSetting
    {
        public string Name;
        public object Value;
    }

    /// <summary>The settings of one plug-in, by name.</summary>
    public class PluginSettingCollection
    {
        public string Plugin;
        public SaveableDictionary<string, PluginSetting> settings = new SaveableDictionary<string, PluginSetting>();

        public PluginSettingCollection()
        {
        }

        public PluginSettingCollection(IPlugin plugin)
        {
            Plugin = plugin.GUID.ToString();
        }
    }

    /// <summary>Reads and writes the settings of all plug-ins, by plug-in GUID, as one XML file.</summary>
    public static class Loaders
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Loaders));

        /// <summary>The stored settings; empty when the file is missing or cannot be read.</summary>
        public static Dictionary<string, PluginSettingCollection> LoadSettings(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    using (StreamReader reader = new StreamReader(path))
                    {
                        return new Dictionary<string, PluginSettingCollection>((SaveableDictionary<string, PluginSettingCollection>)Serializer().Deserialize(reader));
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Cannot read plug-in settings " + path, ex);
            }
            return new Dictionary<string, PluginSettingCollection>();
        }

        public static void SaveSettings(string path, Dictionary<string, PluginSettingCollection> settings)
        {
            SaveableDictionary<string, PluginSettingCollection> saved = new SaveableDictionary<string, PluginSettingCollection>();
            foreach (KeyValuePair<string, PluginSettingCollection> pair in settings)
            {
                saved[pair.Key] = pair.Value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (StreamWriter writer = new StreamWriter(path))
            {
                Serializer().Serialize(writer, saved);
            }
        }

        private static XmlSerializer Serializer()
        {
            return new XmlSerializer(typeof(SaveableDictionary<string, PluginSettingCollection>));
        }
    }
}
