using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Windows.Forms;

using log4net;

using Ixledor.Library;
using Ixledor.Plugin;
using Ixledor.Plugin.UI;
using Ixledor.Plugin.Settings;

/// <summary>
/// Host for Ixledor plugins.
/// </summary>
internal sealed class PluginHost : IClientPluginHost, IPluginHost, IPluginHostLarge
{
    protected static readonly ILog Log = LogManager.GetLogger(typeof(PluginHost));

    /// <summary>
    /// The field initializer runs before the static constructor body, so instance already exists
    /// when LoadPlugins is called on it. Plugins are therefore loaded once, on the first access to
    /// any static member of this class.
    /// </summary>
    private static PluginHost instance = new PluginHost();

    static PluginHost()
    {
        instance.LoadPlugins();
    }

    private AvailablePlugins tabPlugins = new AvailablePlugins();
    private AvailablePlugins menuPlugins = new AvailablePlugins();
    private AvailablePlugins licensePlugins = new AvailablePlugins();
    private AvailablePlugins urlDecoratorPlugins = new AvailablePlugins();
    private AvailablePlugins trayPlugins = new AvailablePlugins();
    private AvailablePlugins deviceIconPlugins = new AvailablePlugins();

    private Dictionary<String, PluginSettingCollection> settings;
    private AvailablePlugins allPlugins = new AvailablePlugins();

    private PluginHost() { }

    /// <summary>
    /// The static instance of this Plugin Host object
    /// </summary>
    public static PluginHost GetInstance() { return instance; }

    /// <summary>
    /// Return list of plugins that me may show tabs on the main UI
    /// </summary>
    public AvailablePlugins TabPlugins()
    {
        return tabPlugins;
    }

    /// <summary>
    /// Set list of plugins that may show tabs on the main UI
    /// </summary>
    public void TabPlugins(AvailablePlugins value)
    {
        tabPlugins = value;
    }

    /// <summary>
    /// Return list of plugins that take up space on the main menu
    /// </summary>
    public AvailablePlugins MenuPlugins()
    {
        return menuPlugins;
    }

    /// <summary>
    /// Set list of plugins that take up space on the main menu
    /// </summary>
    public void MenuPlugins(AvailablePlugins value)
    {
        menuPlugins = value;
    }

    /// <summary>
    /// Return list of plugins that take up space on the license page 
    /// </summary>
    public AvailablePlugins LicensePlugins()
    {
        return licensePlugins;
    }

    /// <summary>
    /// Set list of plugins that take up space on the license page
    /// </summary>
    public void LicensePlugins(AvailablePlugins value)
    {
        licensePlugins = value;
    }

    /// <summary>
    /// Plugins that may decorate URLs
    /// </summary>
    public AvailablePlugins UrlDecoratorPlugins()
    {
        return urlDecoratorPlugins;
    }

    /// <summary>
    /// Set plugins that may decorate URLs
    /// </summary>
    public void UrlDecoratorPlugins(AvailablePlugins value)
    {
        urlDecoratorPlugins = value;
    }

    /// <summary>
    /// Plugins that may access the tray icon.
    /// </summary>
    public AvailablePlugins TrayIconPlugins()
    {
        return trayPlugins;
    }

    /// <summary>
    /// Set plugins that may access the tray icon
    /// </summary>
    public void TrayIconPlugins(AvailablePlugins value)
    {
        trayPlugins = value;
    }

    /// <summary>
    /// Plugins that may access the Tabbed Device Display icons.
    /// </summary>
    public AvailablePlugins DeviceIconPlugins()
    {
        return deviceIconPlugins;
    }

    /// <summary>
    /// Set plugins that may access the Tabbed Device Display icons
    /// </summary>
    public void DeviceIconPlugins(AvailablePlugins value)
    {
        deviceIconPlugins = value;
    }

    /// <summary>
    /// Load and initialize all plugins.
    /// </summary>
    public void LoadPlugins()
    {
        allPlugins = PluginLoader.LoadPluginsOfType(
            this, StringLookup.Get(1249669089),
            typeof(IClientPlugin)
        );

        // When nothing loads, the category lists are left as they were before this call, which
        // after construction means empty lists.
        if (allPlugins == null || allPlugins.Count == 0)
        {
            Log.Debug(StringLookup.Get(1249669107));
            return;
        }
        // The lists are rebuilt from scratch so that calling LoadPlugins again does not duplicate
        // entries, and any list installed through a setter is replaced.
        tabPlugins = new AvailablePlugins();
        menuPlugins = new AvailablePlugins();
        licensePlugins = new AvailablePlugins();
        urlDecoratorPlugins = new AvailablePlugins();
        trayPlugins = new AvailablePlugins();
        deviceIconPlugins = new AvailablePlugins();

        /*
         * Populate lists
         */
        foreach (AvailablePlugin plugin in allPlugins)
        {
            // These checks are independent rather than else-if, so a plugin implementing several
            // interfaces is added to every matching list, and the lists share the same
            // AvailablePlugin objects.
            if (plugin.Instance is ITabPlugin)
            {
                tabPlugins.Add(plugin);
            }

            if (plugin.Instance is IMenuPlugin)
            {
                menuPlugins.Add(plugin);
            }
            if (plugin.Instance is ILicensePlugin)
            {
                licensePlugins.Add(plugin);
            }
            if (plugin.Instance is IUIUrlDecorator)
            {
                urlDecoratorPlugins.Add(plugin);
            }
            if (plugin.Instance is ITrayIconPlugin)
            {
                trayPlugins.Add(plugin);
            }
            if (plugin.Instance is IDeviceIconPlugin)
            {
                deviceIconPlugins.Add(plugin);
            }
        }
    }

    /// <summary>
    /// Cleanup
    /// </summary>
    public void UnloadPlugins()
    {
        // Only allPlugins is disposed, because the category lists hold the same containers. The
        // lists are then nulled rather than disposed a second time, so the getters return null
        // after an unload.
        DisposePlugins(allPlugins);
        allPlugins = null;
        tabPlugins = null;
        menuPlugins = null;
        licensePlugins = null;
        urlDecoratorPlugins = null;
        trayPlugins = null;
        deviceIconPlugins = null;
    }

    /// <summary>
    /// Helper function to dispose of each plugin in the given array
    /// </summary>
    /// <param name="p">The AvailablePlugins to dispose</param>
    public void DisposePlugins(AvailablePlugins p)
    {
        if (p != null)
        {
            foreach (AvailablePlugin pluginContainer in p)
            {
                if (pluginContainer.Instance is IPlugin)
                {
                    ((IPlugin)pluginContainer.Instance).Dispose();
                }
                // Instance is cleared even for objects that are not IPlugin, so no container keeps
                // a reference after disposal.
                pluginContainer.Instance = null;
            }
            p.Clear();
        }
    }

    /// <summary>
    /// Save settings to disk.
    /// </summary>
    private void SaveSettings()
    {
        // The path includes Environment.UserName, so each Windows user gets a separate settings
        // file. LoadSettings must build exactly the same path.
        Loaders.SaveSettings(Directories.Settings(BuildInfo.CacheFolder) + StringLookup.Get(1249665188) + Environment.UserName + StringLookup.Get(1249669073), settings);
    }

    /// <summary>
    /// Load settings from disk.
    /// </summary>
    private void LoadSettings()
    {
        settings = Loaders.LoadSettings(Directories.Settings(BuildInfo.CacheFolder) + StringLookup.Get(1249665188) + Environment.UserName + StringLookup.Get(1249669073));
    }

    /// <summary>
    /// Inits a setting if it doesn't exist. Primes initial
    /// values before plugin is loaded.
    /// </summary>
    /// <param name="plugin">The plugin requesting the initialization.</param>
    /// <param name="setting">The new setting object.</param>
    public void InitializeSetting(IPlugin plugin, PluginSetting setting)
    {
        PrimeSetting(plugin, setting, false);
    }

    /// <summary>
    /// Initialize a setting
    /// </summary>
    private void PrimeSetting(IPlugin plugin, PluginSetting setting, bool replace)
    {
        // Settings are loaded lazily from disk on first use. Every public accessor repeats this
        // check.
        if (settings == null)
            LoadSettings();

        // Add plugin GUID to dictionary if it doesn't exist
        if (!settings.ContainsKey(plugin.GUID.ToString()))
        {
            // Collections are keyed by the plugin GUID's string form. All lookups must use
            // GUID.ToString() in the same way.
            settings[plugin.GUID.ToString()] = new PluginSettingCollection(plugin);
        }
        PluginSettingCollection psc = settings[plugin.GUID.ToString()];

        // Add setting to list if it's not in there or user has explicitly requested a replace
        if (!psc.settings.ContainsKey(setting.Name) || replace)
        {
            Log.Debug(StringLookup.Get(1249669039) + setting.Name + StringLookup.Get(1249669052) + plugin.Name);
            psc.settings[setting.Name] = setting;
        }

        // Serialize to disk
        SaveSettings();
    }


    /// <summary>
    /// Set a setting by the plugin's GUID and name.
    /// </summary>
    /// <param name="plugin_guid>">The plugin's GUID.</param>
    /// <param name="setting">The plugin setting to save.</param>
    public void UpdateSetting(string plugin_guid, PluginSetting setting)
    {
        // An unknown GUID, or a container whose instance is not IPlugin, is ignored silently and
        // nothing is saved.
        AvailablePlugin pluginContainer = allPlugins.Find(plugin_guid);
        if (pluginContainer != null)
        {
            IPlugin plugin = pluginContainer.Instance as IPlugin;
            if (plugin != null)
            {
                Log.Debug(StringLookup.Get(1249669003) + setting.Name + StringLookup.Get(1249669052) + pluginContainer.Instance.Name);
                // The setting is persisted before SettingChanged runs, so a plugin that reads the
                // setting inside the callback sees the new value.
                PrimeSetting(plugin, setting, true);
                plugin.SettingChanged(setting);
            }
        }
    }

    /// <summary>
    /// Saves a setting to the current settings.
    /// </summary>
    /// <param name="plugin">The plugin requesting the initialization.</param>
    /// <param name="setting">The new setting object.</param>
    public void AddOrUpdateSetting(IPlugin plugin, PluginSetting setting)
    {
        PrimeSetting(plugin, setting, true);
    }

    /// <summary>
    /// Get a setting by the plugin's GUID and name.
    /// </summary>
    /// <param name="plugin_guid>">The plugin's GUID.</param>
    /// <param name="key">
    /// The plugin setting's name (this value cannot be null or the empty string)
    /// </param>
    /// <returns>The plugin setting with that name, or null if not found.</returns>
    public PluginSetting FindSetting(string plugin_guid, string key)
    {
        if (settings == null)
            LoadSettings();

        AvailablePlugin pluginContainer = allPlugins.Find(plugin_guid);
        if (pluginContainer != null)
        {
            // The passed string is used only to locate the container. The settings lookup itself
            // uses the loaded instance's GUID.
            if (settings.ContainsKey(pluginContainer.Instance.GUID.ToString()))
            {
                PluginSettingCollection psc = settings[pluginContainer.Instance.GUID.ToString()];
                if (psc.settings.ContainsKey(key))
                {
                    return psc.settings[key];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Get a setting.
    /// </summary>
    /// <param name="plugin">The plugin requesting the setting.</param>
    /// <param name="setting">The plugin setting to get.</param>
    /// <returns>The plugin setting.</returns>
    public PluginSetting GetSetting(IPlugin plugin, PluginSetting setting)
    {
        if (settings == null)
            LoadSettings();

        if (settings.ContainsKey(plugin.GUID.ToString()))
        {
            PluginSettingCollection psc = settings[plugin.GUID.ToString()];
            if (psc.settings.ContainsKey(setting.Name))
            {
                return psc.settings[setting.Name];
            }
        }

        // When the setting is not stored under this plugin's GUID, the lookup is retried through
        // the loaded plugin container. The result is null when neither finds it.
        return FindSetting(plugin.GUID.ToString(), setting.Name);
    }

    /// <summary>
    /// Register a server IPC channel and a well-known service type on it.
    /// </summary>
    /// <param name="uri">Channel name.</param>
    /// <returns>The registered server channel, or null on failure.</returns>
    public IpcServerChannel RegisterServer(Type type, string uri)
    {
        IpcServerChannel serverChannel = null;
        try
        {
            // The port name is a fixed prefix plus the type's full name. GetServerReference builds
            // the same string, so server and client only meet when both pass the same Type.
            string serverPort = StringLookup.Get(1249668896) + type.FullName;

            // The current user's SID, so only that user's processes may connect.
            SecurityIdentifier sid = WindowsIdentity.GetCurrent().User;

            // Translate can throw when the SID has no account mapping. The outer catch then makes
            // this method return null.
            NTAccount ntAccount = (NTAccount)sid.Translate(typeof(NTAccount));

            IDictionary securityProperty = new Hashtable();
            securityProperty[StringLookup.Get(1249668921)] = serverPort;
            securityProperty[StringLookup.Get(1249668872)] = ntAccount.Value;

            serverChannel = new IpcServerChannel(securityProperty,
                new BinaryServerFormatterSinkProvider()
            );

            try
            {
                // A failed channel registration is only logged, and the service type is still
                // registered afterwards.
                ChannelServices.RegisterChannel(serverChannel, true);
            }
            catch (Exception ex)
            {
                Log.Error(StringLookup.Get(1249668834), ex);
            }

            // Singleton mode means one server object answers every client call.
            RemotingConfiguration.RegisterWellKnownServiceType(
                type, uri, WellKnownObjectMode.Singleton
                );
        }
        catch (Exception ex)
        {
            Log.Error(StringLookup.Get(1249668810), ex);
            // Any failure in building the channel, resolving the account or registering the type
            // yields null instead of an exception.
            serverChannel = null;
        }

        return serverChannel;
    }

    /// <summary>
    /// Retrieve a reference on a server IPC channel.
    /// </summary>
    /// <param name="uri">Channel name.</param>
    /// <returns>An object that controls access to a remote server.</returns>
    public object GetServerReference(Type type, string uri)
    {
        object server = null;
        try
        {
            string _portName = StringLookup.Get(1249668896) + type.FullName;
            string _uriName = StringLookup.Get(1249668790)
                + _portName + StringLookup.Get(1249651927) + uri;
            try
            {
                // A new client channel is created on each call. Registration errors, including a
                // type that is already registered, are logged and otherwise ignored.
                IpcClientChannel ipc = new IpcClientChannel();
                try
                {
                    ChannelServices.RegisterChannel(ipc, true);
                }
                catch (Exception ex)
                {
                    Log.Error(StringLookup.Get(1249668739), ex);
                }

                RemotingConfiguration.RegisterWellKnownClientType(type, _uriName);
            }
            catch (Exception ex)
            {
                Log.Error(StringLookup.Get(1249668739), ex);
            }

            // Activator.GetObject only builds a proxy and does not contact the server. A missing
            // server surfaces on the first remote call, not here.
            server = Activator.GetObject(type, _uriName);
        }
        catch (Exception ex)
        {
            Log.Error(StringLookup.Get(1249668712), ex);
            server = null;
        }

        return server;
    }

    #region plugin fn

    /// <summary>
    /// Load an embedded image.
    /// </summary>
    /// <param name="resource">The name of the embedded image.</param>
    /// <returns>Null if the resource is not found.</returns>
    public Bitmap getBitmapResource(String resource)
    {
        try
        {
            // The resource name is a prefix, then the argument, then a suffix. When the name is
            // missing, GetManifestResourceStream yields null, the Bitmap constructor throws, and
            // the catch below turns that into a null return.
            return new Bitmap(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    StringLookup.Get(1249669013) + resource + StringLookup.Get(1249668974)
                    )
                );
        }
        catch (System.Exception ex)
        {
            Log.Error(StringLookup.Get(1249668981) + resource, ex);
        }
        return null;
    }
    #endregion

    #region IPluginHost Members

    public int ReleaseLevel()
    {
        // The product catalog is loaded from the resource again on every call.
        return ProductCatalog.LoadFromResource().GetTrialDays();
    }

    /// <summary>
    /// Show a tooltip balloon.
    /// </summary>
    /// <param name="timeout">The milliseconds to show the balloon.</param>
    /// <param name="title">The title of the tooltip balloon.</param>
    /// <param name="text">The text of the tooltip balloon.</param>
    /// <param name="icon">The icon of the tooltip balloon.</param>
    public void ShowMessage(int timeout, String title, String text, ToolTipIcon icon)
    {
        // When no tray form exists, the message is dropped without any notice.
        TrayApplication myForm = TrayApplication.getForm();
        if (myForm != null)
        {
            myForm.ShowBalloon(timeout, title, text, icon);
        }
    }

    /// <summary>
    /// Show an error dialogbox.
    /// </summary>
    ///
    /// <param name="errCodeRet">
    /// Specifies the error code.
    /// </param>
    ///
    /// <param name="title">
    /// Specifies the error text.
    /// </param>
    /// <param name="str">
    /// Specifies the message to show.
    /// </param>
    ///
    public void ShowErrorDialog(
        uint errCodeRet, string title, string str, ILog log, Exception ex)
    {
        Ixledor.Errors errCode = new Ixledor.Errors();
        errCode.errorCode = errCodeRet;
        errCode.errorText = title;

        // ex chooses between the plain error report and the exception report. A null ex is the
        // only case that takes the plain path.
        if (ex == null)
            ErrorReporter.ShowError(errCode, str, log, null);
        else
            ErrorReporter.ShowErrorForException(errCode, str, log, ex, null);
    }

    /// <summary>
    /// Show an error dialogbox.
    /// </summary>
    ///
    /// <param name="errCodeRet">
    /// Specifies the error code.
    /// </param>
    ///
    /// <param name="title">
    /// Specifies the error text.
    /// </param>
    /// <param name="str">
    /// Specifies the message to show.
    /// </param>
    ///
    public void ShowErrorDialog(
        uint errCodeRet, string title, string str, ILog log)
    {
        // This overload uses the default of no exception.
        ShowErrorDialog(errCodeRet, title, str, log, null);
    }

    /// <summary>
    /// Show an error dialogbox.
    /// </summary>
    ///
    /// <param name="errCodeRet">
    /// Specifies the error code.
    /// </param>
    ///
    /// <param name="title">
    /// Specifies the error text.
    /// </param>
    /// <param name="str">
    /// Specifies the message to show.
    /// </param>
    ///
    public void ShowErrorDialog(
        uint errCodeRet, string title, string str, Exception ex)
    {
        // This overload uses the host's own logger.
        ShowErrorDialog(errCodeRet, title, str, Log, ex);
    }

    /// <summary>
    /// Show an error dialogbox.
    /// </summary>
    ///
    /// <param name="errCodeRet">
    /// Specifies the error code.
    /// </param>
    ///
    /// <param name="title">
    /// Specifies the error text.
    /// </param>
    /// <param name="str">
    /// Specifies the message to show.
    /// </param>
    ///
    public void ShowErrorDialog(uint errCodeRet, string title, string str)
    {
        // This overload uses the host logger and no exception.
        ShowErrorDialog(errCodeRet, title, str, Log, null);
    }

    /// <summary>
    /// Log an error.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the error.</param>
    public void LogError(IPlugin plugin, string str)
    {
        // Every plugin log line is prefixed with the plugin's name, so plugin must not be null.
        Log.Error(plugin.Name + StringLookup.Get(1249668954) + str);
    }

    /// <summary>
    /// Log an error.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the error.</param>
    /// <param name="ex">The exception associated with the error.</param>
    public void LogError(IPlugin plugin, string str, Exception ex)
    {
        Log.Error(plugin.Name + StringLookup.Get(1249668954) + str, ex);
    }

    /// <summary>
    /// Log an debug event.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the error.</param>
    public void LogDebug(IPlugin plugin, string str)
    {
        Log.Debug(plugin.Name + StringLookup.Get(1249668954) + str);
    }

    /// <summary>
    /// Log an debug event.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the error.</param>
    /// <param name="ex">The exception associated with the error.</param>
    public void LogDebug(IPlugin plugin, string str, Exception ex)
    {
        Log.Debug(plugin.Name + StringLookup.Get(1249668954) + str, ex);
    }

    /// <summary>
    /// Log an informative event.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the informational event.</param>
    public void LogInfo(IPlugin plugin, string str)
    {
        Log.Info(plugin.Name + StringLookup.Get(1249668954) + str);
    }

    /// <summary>
    /// Log an informative event.
    /// </summary>
    /// <param name="plugin">The plugin requesting the log entry.</param>
    /// <param name="str">The message associated with the informational event.</param>
    /// <param name="ex">The exception associated with the event.</param>
    public void LogInfo(IPlugin plugin, string str, Exception ex)
    {
        Log.Info(plugin.Name + StringLookup.Get(1249668954) + str, ex);
    }
    #endregion

    #region IClientPluginHost Members

    public string GetFolderCache()
    {
        // The folder is derived from BuildInfo.CacheFolder, the same base the settings path uses.
        return Directories.Cache(BuildInfo.CacheFolder);
    }

    public Ixledor.Branding.Theme GetTheme()
    {
        return ThemeProvider.GetTheme();
    }
    #endregion
}
