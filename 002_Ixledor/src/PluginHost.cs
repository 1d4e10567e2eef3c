/*
 * Acts as the single host object for client plugins. It loads them, sorts them into per-interface
 * lists, and serves them settings, logging, error dialogs, embedded bitmaps and interprocess
 * remoting. The static constructor runs LoadPlugins on first use of the type, filling allPlugins
 * and the six category lists from it. Settings live in one dictionary keyed by plugin GUID string,
 * loaded lazily from a per-user file and written back in full after every store. UnloadPlugins
 * disposes the loaded plugins and sets every list to null.
 */
using Ixledor.Plugin;
using Ixledor.Plugin.UI;
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

using log4net;

sealed class PluginHost : IClientPluginHost, IPluginHostLarge, IPluginHost {
	/// <summary>
	///     Gets the plugin host's logger
	/// </summary>
	protected static readonly ILog Log = LogManager.GetLogger(typeof (PluginHost));
	/// <summary>
	/// Built by the static initializer; the static constructor then runs LoadPlugins on it, so
	/// GetInstance hands out an instance that has already attempted a load.
	/// </summary>
	private static PluginHost instance = new PluginHost();
	/// <summary>
	/// Category lists start empty, so the getters return non-null lists even when no plugins are
	/// found.
	/// </summary>
	private AvailablePlugins tabPlugins = new AvailablePlugins();
	private AvailablePlugins menuPlugins = new AvailablePlugins();
	private AvailablePlugins licensePlugins = new AvailablePlugins();
	private AvailablePlugins urlDecoratorPlugins = new AvailablePlugins();
	private AvailablePlugins trayIconPlugins = new AvailablePlugins();
	private AvailablePlugins deviceIconPlugins = new AvailablePlugins();
	/// <summary>
	/// Every loaded plugin; the category lists hold these same AvailablePlugin entries, not copies.
	/// </summary>
	private Ixledor.Plugin.AvailablePlugins allPlugins = new AvailablePlugins();
	/// <summary>
	/// Null until the first settings access; maps plugin GUID strings to that plugin's setting
	/// collection.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, Ixledor.Plugin.Settings.PluginSettingCollection> settings;

	static PluginHost() {
		instance.LoadPlugins();
	}

	private PluginHost() {
	}

	public static PluginHost GetInstance() {
		return instance;
	}

	public Ixledor.Plugin.AvailablePlugins GetTabPlugins() {
		return tabPlugins;
	}

	/// <summary>
	/// Setters replace a list wholesale; a later LoadPlugins that finds plugins overwrites them
	/// again.
	/// </summary>
	public void SetTabPlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		tabPlugins = plugins;
	}

	public Ixledor.Plugin.AvailablePlugins GetMenuPlugins() {
		return menuPlugins;
	}

	public void SetMenuPlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		menuPlugins = plugins;
	}

	public Ixledor.Plugin.AvailablePlugins GetLicensePlugins() {
		return licensePlugins;
	}

	public void SetLicensePlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		licensePlugins = plugins;
	}

	public Ixledor.Plugin.AvailablePlugins GetUrlDecoratorPlugins() {
		return urlDecoratorPlugins;
	}

	public void SetUrlDecoratorPlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		urlDecoratorPlugins = plugins;
	}

	public Ixledor.Plugin.AvailablePlugins GetTrayIconPlugins() {
		return trayIconPlugins;
	}

	public void SetTrayIconPlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		trayIconPlugins = plugins;
	}

	public Ixledor.Plugin.AvailablePlugins GetDeviceIconPlugins() {
		return deviceIconPlugins;
	}

	public void SetDeviceIconPlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		deviceIconPlugins = plugins;
	}

	public void LoadPlugins() {
		allPlugins = PluginLoader.LoadPluginsOfType(this, StringDecryptor.Decrypt(-671074093), typeof(IClientPlugin));
		// When nothing loads, the category lists keep what they held before, which is empty on the
		// first load.
		if (allPlugins == null || allPlugins.Count == 0) {
			Log.Debug(StringDecryptor.Decrypt(-671074099));
			return;
		}

		// Fresh lists, so a reload does not keep entries from an earlier load.
		menuPlugins = new AvailablePlugins();
		tabPlugins = new AvailablePlugins();
		licensePlugins = new AvailablePlugins();
		urlDecoratorPlugins = new AvailablePlugins();
		trayIconPlugins = new AvailablePlugins();
		deviceIconPlugins = new AvailablePlugins();

		// The checks are independent, so a plugin implementing several interfaces lands in several
		// lists.
		foreach (AvailablePlugin plugin in allPlugins) {
			if (plugin.Instance is Ixledor.Plugin.UI.ITabPlugin) {
				tabPlugins.Add(plugin);
			}

			if (plugin.Instance is Ixledor.Plugin.UI.IMenuPlugin) {
				menuPlugins.Add(plugin);
			}

			if (plugin.Instance is Ixledor.Plugin.UI.ILicensePlugin) {
				licensePlugins.Add(plugin);
			}

			if (plugin.Instance is Ixledor.Plugin.UI.IUIUrlDecorator) {
				urlDecoratorPlugins.Add(plugin);
			}

			if (plugin.Instance is Ixledor.Plugin.UI.ITrayIconPlugin) {
				trayIconPlugins.Add(plugin);
			}

			if (plugin.Instance is Ixledor.Plugin.UI.IDeviceIconPlugin) {
				deviceIconPlugins.Add(plugin);
			}
		}
	}

	public void UnloadPlugins() {
		// Only allPlugins is disposed; the category lists share its entries, whose instances are
		// cleared here.
		DisposePlugins(allPlugins);

		allPlugins = null;
		tabPlugins = null;
		menuPlugins = null;
		licensePlugins = null;
		urlDecoratorPlugins = null;
		trayIconPlugins = null;
		deviceIconPlugins = null;
	}

	public void DisposePlugins(Ixledor.Plugin.AvailablePlugins plugins) {
		if (plugins != null) {
			foreach (AvailablePlugin plugin in plugins) {
				// Instances that are not IPlugin skip Dispose but still have their reference
				// dropped.
				if (plugin.Instance is IPlugin) {
					((IPlugin) plugin.Instance).Dispose();
				}

				plugin.Instance = null;
			}

			// The list is emptied after each entry has been released.
			plugins.Clear();
		}
	}

	private void LoadSettings() {
		// The path is the settings directory, a fixed piece, the Windows user name and a fixed
		// suffix, giving each user a separate file.
		settings = Ixledor.Plugin.Settings.Loaders.LoadSettings(Ixledor.Library.Directories.Settings(InstallLocation.Current) + StringDecryptor.Decrypt(-671074288) + Environment.UserName + StringDecryptor.Decrypt(-671074013));
	}

	private void SaveSettings() {
		Ixledor.Plugin.Settings.Loaders.SaveSettings(Ixledor.Library.Directories.Settings(InstallLocation.Current) + StringDecryptor.Decrypt(-671074288) + Environment.UserName + StringDecryptor.Decrypt(-671074013),
			settings);
	}

	public void InitializeSetting(IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting) {
		// Passes overwrite as false, so an already stored value wins over the plugin's initial
		// one.
		StoreSetting(plugin, setting, false);
	}

	/// <summary>
	/// Creates the plugin's collection if it is missing, and writes the setting when it is absent
	/// or overwrite is set. It then saves the whole dictionary, even when nothing changed.
	/// </summary>
	private void StoreSetting(IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting, bool overwrite) {
		if (settings == null) {
			LoadSettings();
		}

		if (!settings.ContainsKey(plugin.GUID.ToString())) {
			settings[plugin.GUID.ToString()] = new Ixledor.Plugin.Settings.PluginSettingCollection(plugin);
		}

		var collection = settings[plugin.GUID.ToString()];

		if (!collection.settings.ContainsKey(setting.Name) || overwrite) {
			Log.Debug(StringDecryptor.Decrypt(-671074039) + setting.Name + StringDecryptor.Decrypt(-671073928) + plugin.Name);
			collection.settings[setting.Name] = setting;
		}

		SaveSettings();
	}

	public void UpdateSetting(string pluginName, Ixledor.Plugin.Settings.PluginSetting setting) {
		// Looks the plugin up by name; an unknown name returns without storing anything.
		var available = allPlugins.Find(pluginName);
		if (available == null) {
			return;
		}

		if (available.Instance is IPlugin) {
			var plugin = (IPlugin) available.Instance;

			Log.Debug(StringDecryptor.Decrypt(-671073931) + setting.Name + StringDecryptor.Decrypt(-671073928) + available.Instance.Name);

			// Saving comes before SettingChanged, so the plugin is notified only after the new
			// value is persisted.
			StoreSetting(plugin, setting, true);
			plugin.SettingChanged(setting);
		}
	}

	public void AddOrUpdateSetting(IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting) {
		StoreSetting(plugin, setting, true);
	}

	/// <summary>
	/// Resolves the name to a loaded plugin, then reads by that plugin's GUID. Returns null when
	/// the plugin, its collection or the setting is missing.
	/// </summary>
	public Ixledor.Plugin.Settings.PluginSetting FindSetting(string pluginName, string settingName) {
		var available = allPlugins.Find(pluginName);
		if (available == null) {
			return null;
		}

		if (settings == null) {
			LoadSettings();
		}

		if (settings.ContainsKey(available.Instance.GUID.ToString())) {
			var collection = settings[available.Instance.GUID.ToString()];
			if (collection.settings.ContainsKey(settingName)) {
				return collection.settings[settingName];
			}
		}

		return null;
	}

	public Ixledor.Plugin.Settings.PluginSetting GetSetting(IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting) {
		if (settings == null) {
			LoadSettings();
		}

		if (settings.ContainsKey(plugin.GUID.ToString())) {
			var collection = settings[plugin.GUID.ToString()];
			if (collection.settings.ContainsKey(setting.Name)) {
				return collection.settings[setting.Name];
			}
		}

		// The fallback passes the GUID string as the plugin name to FindSetting; nothing is stored
		// when both lookups miss.
		return FindSetting(plugin.GUID.ToString(), setting.Name);
	}

	public Bitmap getBitmapResource(string name) {
		try {
			// The resource name is a fixed prefix, the given name and a fixed suffix. Any
			// exception while opening or decoding is logged, and null is returned.
			return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringDecryptor.Decrypt(-671073945) + name + StringDecryptor.Decrypt(-671073974)));
		} catch (Exception ex) {
			Log.Error(StringDecryptor.Decrypt(-671073977) + name, ex);
		}

		return null;
	}

	public int ReleaseLevel() {
		return ActionRequest.GetInstance().GetReleaseLevel();
	}

	public void ShowMessage(int timeout, string title, string text, ToolTipIcon icon) {
		var controller = SharingController.GetInstance();
		// No balloon is shown when no controller instance exists.
		if (controller != null) {
			controller.ShowBalloon(timeout, title, text, icon);
		}
	}

	public void ShowErrorDialog(uint code, string text, string details, log4net.ILog log, Exception exception) {
		var error = new Ixledor.Errors();
		error.errorCode = code;
		error.errorText = text;
		// Without an exception, the error is reported plainly; otherwise the exception is passed
		// along with it.
		if (exception == null) {
			ErrorReporter.ReportError(error, details, log, null, null);
		} else {
			ErrorReporter.ReportException(error, details, log, exception, null, null);
		}
	}

	/// <summary>
	/// The shorter overloads fill in a null exception and/or the host's own Log and forward to the
	/// full overload.
	/// </summary>
	public void ShowErrorDialog(uint code, string text, string details, log4net.ILog log) {
		this.ShowErrorDialog(code, text, details, log, null);
	}

	public void ShowErrorDialog(uint code, string text, string details, Exception exception) {
		this.ShowErrorDialog(code, text, details, Log, exception);
	}

	public void ShowErrorDialog(uint code, string text, string details) {
		this.ShowErrorDialog(code, text, details, Log, null);
	}

	public void LogError(IPlugin plugin, string message) {
		// Every log method writes the plugin name, a fixed separator and the message under the
		// host's logger.
		Log.Error(plugin.Name + StringDecryptor.Decrypt(-671073882) + message);
	}

	public void LogError(IPlugin plugin, string message, Exception exception) {
		Log.Error(plugin.Name + StringDecryptor.Decrypt(-671073882) + message, exception);
	}

	public void LogDebug(IPlugin plugin, string message) {
		Log.Debug(plugin.Name + StringDecryptor.Decrypt(-671073882) + message);
	}

	public void LogDebug(IPlugin plugin, string message, Exception exception) {
		Log.Debug(plugin.Name + StringDecryptor.Decrypt(-671073882) + message, exception);
	}

	public void LogInfo(IPlugin plugin, string message) {
		Log.Info(plugin.Name + StringDecryptor.Decrypt(-671073882) + message);
	}

	public void LogInfo(IPlugin plugin, string message, Exception exception) {
		Log.Info(plugin.Name + StringDecryptor.Decrypt(-671073882) + message, exception);
	}

	public IpcServerChannel RegisterServer(Type type, string uri) {
		IpcServerChannel channel = null;
		try {
			// The channel name is a fixed prefix plus the type's full name, the same scheme
			// GetServerReference uses to build its URL.
			var channelName = StringDecryptor.Decrypt(-671073892) + type.FullName;
			var currentUser = (NTAccount) WindowsIdentity.GetCurrent().User.Translate(typeof(NTAccount));

			var properties = new System.Collections.Hashtable();
			// One property carries the channel name and the other the current Windows account
			// name.
			properties[StringDecryptor.Decrypt(-671073797)] = channelName;
			properties[StringDecryptor.Decrypt(-671073804)] = currentUser.Value;

			var provider = new BinaryServerFormatterSinkProvider();
			channel = new IpcServerChannel(properties, provider);

			try {
				// Passing true asks remoting to secure the channel. A failure here is only logged,
				// and the service type is still registered.
				ChannelServices.RegisterChannel(channel, true);
			} catch (Exception registerError) {
				Log.Error(StringDecryptor.Decrypt(-671073826), registerError);
			}

			RemotingConfiguration.RegisterWellKnownServiceType(type, uri, WellKnownObjectMode.Singleton);
		} catch (Exception error) {
			// Any other failure returns a null channel.
			Log.Error(StringDecryptor.Decrypt(-671074762), error);
			channel = null;
		}

		return channel;
	}

	public object GetServerReference(Type type, string uri) {
		object reference = null;
		try {
			var channelName = StringDecryptor.Decrypt(-671073892) + type.FullName;
			var url = StringDecryptor.Decrypt(-671074814) + channelName + StringDecryptor.Decrypt(-671058658) + uri;

			try {
				// A failure creating or registering the client channel is logged, but the proxy is
				// still requested below.
				var channel = new IpcClientChannel();

				try {
					ChannelServices.RegisterChannel(channel, true);
				} catch (Exception registerError) {
					Log.Error(StringDecryptor.Decrypt(-671074691), registerError);
				}

				RemotingConfiguration.RegisterWellKnownClientType(type, url);
			} catch (Exception clientError) {
				Log.Error(StringDecryptor.Decrypt(-671074691), clientError);
			}

			// Builds the proxy for the URL; an exception here gives a null reference.
			reference = Activator.GetObject(type, url);
		} catch (Exception error) {
			Log.Error(StringDecryptor.Decrypt(-671074732), error);
			reference = null;
		}

		return reference;
	}

	public string GetFolderCache() {
		return Ixledor.Library.Directories.Cache(InstallLocation.Current);
	}

	public Ixledor.Branding.Theme GetTheme() {
		return AppThemes.GetTheme();
	}
}
