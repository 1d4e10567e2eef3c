using System;
using System.Collections.ObjectModel;

namespace Ixledor.Plugin
{
    /// <summary>A loaded plug-in.</summary>
    public class AvailablePlugin
    {
        public IPluginBase Instance;
    }

    public class AvailablePlugins : Collection<AvailablePlugin>
    {
        /// <summary>The plug-in with this GUID (in any form Guid reads) or name, or null.</summary>
        public AvailablePlugin Find(string guidOrName)
        {
            Guid guid;
            bool isGuid = Guid.TryParse(guidOrName, out guid);
            foreach (AvailablePlugin plugin in this)
            {
                if (plugin.Instance != null && (isGuid ? plugin.Instance.GUID == guid : plugin.Instance.Name == guidOrName))
                {
                    return plugin;
                }
            }
            return null;
        }
    }
}
