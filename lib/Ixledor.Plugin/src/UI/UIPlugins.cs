using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.Plugin.UI
{
    /// <summary>A plug-in that shows a tab in the main window.</summary>
    public interface ITabPlugin : IPluginBase
    {
        Control Tab { get; }

        void TabVisible(object sender, EventArgs e);
    }

    /// <summary>A plug-in that adds a menu to the main menu and the tray menu.</summary>
    public interface IMenuPlugin : IPluginBase
    {
        ToolStripMenuItem Menu { get; }
    }

    /// <summary>A plug-in that gives icons for devices, as (device id, image) pairs.</summary>
    public interface IDeviceIconPlugin : IClientPlugin
    {
        List<Tuple<string, Image>> DeviceIcons();
    }

    /// <summary>A plug-in that may decorate the program's URLs.</summary>
    public interface IUIUrlDecorator : IPluginBase
    {
    }

    /// <summary>A plug-in that may use the tray icon.</summary>
    public interface ITrayIconPlugin : IPluginBase
    {
    }
}
