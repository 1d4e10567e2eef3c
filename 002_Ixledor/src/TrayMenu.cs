/*
 * Builds two parallel WinForms menus, a MenuStrip and a ContextMenuStrip, from the same builder
 * methods and wires their items to handlers that change application, service and UI options.
 * RebuildMenus clears both strips and most of the tracked item lists, then adds console, settings,
 * tools, plugin, help, upgrade and exit sections, each in its own try block so a failing section
 * is logged while the later ones still build. The settings and help builders run once per strip,
 * so each toggle they create exists twice; the per-option lists hold both copies, and the Refresh
 * methods set Checked or Enabled on all of them from the current state. Toggle handlers change the
 * stored setting first and then call the matching Refresh method. One shared instance is created
 * lazily through GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;

using LibThreading;

using Ixledor;
using Ixledor.Branding;
using Ixledor.gopher;
using Ixledor.LibTongue;
using Ixledor.LibTongue.Properties;
using Ixledor.Plugin;
using Ixledor.Plugin.UI;
using Ixledor.ServiceComms;
using Ixledor.UiElements;
using log4net;
using Ixledor.Library;
using Ixledor.Library.Threading;
using Ixledor.Library.UrlServices;

/// <summary>
/// Handed out as a single instance through GetInstance; the public constructor also builds the full
/// menus immediately.
/// </summary>
sealed class TrayMenu{
	/// <summary>
	/// Both strips receive separate but matching item trees; callers reach them through
	/// GetMenuStrip and GetContextMenu.
	/// </summary>
	private MenuStrip menuStrip;
	private ContextMenuStrip contextMenu;
	private static readonly ILog log = LogManager.GetLogger(typeof(TrayMenu));
	/// <summary>
	/// Each list below tracks every copy of one kind of item across both strips, so a Refresh
	/// method can update the menu bar and the context menu together.
	/// </summary>
	private List<ToolStripItem> consoleItems = new List<ToolStripItem>();
	private List<ToolStripMenuItem> bannerMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> popupMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> upnpMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> pauseMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> sleepMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> adapterPowerMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> autoUpdateMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> anyIpMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> natMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> wifiDirectMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> themeLightMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> themeSystemMenuItems = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> themeDarkMenuItems = new List<ToolStripMenuItem>();
	/// <summary>
	/// Any exception during construction is swallowed, which can leave the instance with partly
	/// built menus or without strips.
	/// </summary>
	public TrayMenu() {
		try {
			menuStrip =new MenuStrip();
			// Keeps the strip's default font size and style and swaps only the family for
			// Fonts.DefaultFont; the context menu gets the same treatment below.
			menuStrip.Font = new Font(Fonts.DefaultFont, menuStrip.Font.Size, FontStyle.Regular);
			contextMenu = new ContextMenuStrip();
			contextMenu.Font = new Font(Fonts.DefaultFont, contextMenu.Font.Size, FontStyle.Regular);
			// The strips are still handle-less here, so RebuildMenus takes its direct path instead
			// of marshalling.
			RebuildMenus ();
		} catch (Exception) {
		}
	}
	/// <summary>
	/// Created on first use inside GetInstance and never reset afterwards.
	/// </summary>
	private static TrayMenu instance = null;

	internal static TrayMenu GetInstance() {
		// The null check runs inside the lock, so two threads calling at once still create only
		// one TrayMenu; the lock is given a 5000 timeout value along with the logger.
		using (SmartLock smartLock = new SmartLock(StringDecryptor.aca(-671067921), log, 5000)) {
			if (instance == null){
				instance = new TrayMenu();
			}
		}
		// The field is read after the lock is released; once it is set it is never cleared.
		return instance;
	}

	/// <summary>
	/// Tears down and rebuilds every menu item on both strips, and is safe to call again whenever
	/// the theme, language or plugin set changes.
	/// </summary>
	public void RebuildMenus() {
		// When called from another thread and the strip has a live handle, the rebuild is queued
		// to the UI thread with BeginInvoke and this call returns without waiting; with no handle
		// yet it runs directly on the calling thread.
		if (menuStrip.InvokeRequired && menuStrip.IsHandleCreated && !menuStrip.IsDisposed){
			menuStrip.BeginInvoke(new RefreshCallback(InvokeRebuild));
			return;
		}

		ToolStripMenuItem tsmi;

		try {
			// Clearing the strips alone is not enough: the Refresh methods walk the tracked lists,
			// so stale items from the previous build must be dropped as well.
			menuStrip.Items.Clear();
			contextMenu.Items.Clear();
			consoleItems.Clear();
			bannerMenuItems.Clear();
			popupMenuItems.Clear();
			upnpMenuItems.Clear();
			pauseMenuItems.Clear();
			sleepMenuItems.Clear();
			adapterPowerMenuItems.Clear();
			autoUpdateMenuItems.Clear();
			anyIpMenuItems.Clear();
			natMenuItems.Clear();
		} catch (Exception e){
			log.Error(StringDecryptor.aca(-671067951), e);
		}

		#region build Console Menu
		// Each section below has its own try block, so an exception in one section is logged and
		// the following sections are still added.
		try {
			// The caption is a format string filled with the current theme's short name, and the
			// item is tracked in consoleItems.
			tsmi = new ToolStripMenuItem(String.Format(Resources.MainMenu_flowMenu_Show__0_, ((Theme)AppThemes.akh()).NameShort ), null, new EventHandler(OnShowWindow));
			consoleItems.Add(tsmi);
			contextMenu.Items.Add(tsmi);
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671067854), e);
		}
		try {
			contextMenu.Items.Add(new ToolStripSeparator());
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671067887), e);
		}
		#endregion build Console Menu

		#region Settings Menu
		try {
			// BuildSettingsMenu is called twice because a ToolStripItem can belong to only one
			// strip; each call also appends its toggles to the tracked lists, so both copies stay
			// in sync.
			ToolStripMenuItem settingsMenu = BuildSettingsMenu();
			menuStrip.Items.Add(settingsMenu);
			contextMenu.Items.Add(BuildSettingsMenu());
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671067789), e);
		}
		#endregion Settings Menu

		#region Tools Menu
		try{
			ToolStripMenuItem toolsMenu = BuildToolsMenu();
			menuStrip.Items.Add(toolsMenu);
			contextMenu.Items.Add(BuildToolsMenu());
		}catch(Exception e){
			log.Error(StringDecryptor.aca(-671067810), e);
		}
		#endregion Tools Menu

		#region Plugin Menus
		try {
			// Each plugin supplies a single menu item object, which goes directly onto the menu
			// bar; the context menu receives a proxy item instead.
			foreach(AvailablePlugin p in PluginHost.GetInstance().GetMenuPlugins()) {
				try {
					var menuPlugin = ((IMenuPlugin)p.Instance);
					menuStrip.Items.Add(menuPlugin.Menu);
					// One item fits one strip: the tray menu's shares its drop-down and passes its click on.
					contextMenu.Items.Add(new ToolStripMenuItem(menuPlugin.Menu.Text, menuPlugin.Menu.Image, (sender, e) => menuPlugin.Menu.PerformClick()) { DropDown = menuPlugin.Menu.DropDown });
				} catch (Exception e) {
					// A failing plugin is logged with its name and skipped, and the loop continues
					// with the next plugin.
					log.Error(StringDecryptor.aca(-671067836) + p.Instance.Name, e);
				}
			}
		} catch (Exception e){
			log.Error(StringDecryptor.aca(-671067747), e);
		}
		#endregion Plugin Menus

		#region Help Menu
		try {
			ToolStripMenuItem helpMenu = BuildHelpMenu();
			menuStrip.Items.Add(helpMenu);
			contextMenu.Items.Add(BuildHelpMenu());
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671067652), e);
		}
		#endregion Help Menu

		#region Upgrade Menu
		// The Upgrade Now entry appears only when this feature check, given request and id 11,
		// returns false.
		ActionRequest upgradeRequest = ActionRequest.akt();
		int upgradeFeatureId = 11;
		if (!(bool)FeatureServices.auf().cur(FeatureServices.aug(), "", new object[] {
				upgradeRequest,
				upgradeFeatureId
			})) {
			try {
				ToolStripMenuItem updateNowMenu = new ToolStripMenuItem(Resources.MainMenu_flowMenu_Upgrade_Now, null, new EventHandler(OnUpgradeClicked));
				menuStrip.Items.Add(updateNowMenu);
				// This Add overload creates its own item, so the context menu gets a separate
				// instance with the same caption and handler.
				contextMenu.Items.Add(Resources.MainMenu_flowMenu_Upgrade_Now, null, new EventHandler(OnUpgradeClicked));
			} catch (Exception e) {
				log.Error(StringDecryptor.aca(-671067685), e);
			}
		}
		#endregion Upgrade Menu

		#region Exit
		// A separator followed by Exit always closes the context menu; the menu bar has no Exit
		// entry.
		try {
			contextMenu.Items.Add(new ToolStripSeparator());
			contextMenu.Items.Add(Resources.MainMenu_flowMenu_Exit, null, new EventHandler(OnExit));
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671068612), e);
		}
		#endregion Exit
	}

	#region Help Menu
	/// <summary>
	/// Builds a fresh Help drop-down on each call; the update-check entries are added only when the
	/// current theme sets ShowUpdateCheck.
	/// </summary>
	private ToolStripMenuItem BuildHelpMenu() {
		ToolStripMenuItem mnuHelp = new ToolStripMenuItem(Resources.MainMenu_ConstructHelpMenu_Help);
		try {
			if (((Theme)AppThemes.akh()).ShowUpdateCheck) {
				mnuHelp.DropDownItems.Add(Resources.MainMenu_ConstructHelpMenu_Check_for_Updates, null, new EventHandler(OnCheckUpdatesClicked));
				ToolStripMenuItem autoUpdateCheckMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructHelpMenu_Automatic_Update_Check, null, new EventHandler(OnAutoUpdateCheckToggled));
				ActionRequest act = ActionRequest.akt();
				int featureId = 15;
				// When the feature check with id 15 returns false, the automatic update item stays
				// in the menu but is disabled and has the premium suffix appended to its caption.
				if (!(bool)FeatureServices.auf().cur(FeatureServices.aug(), "", new
					object[] {
						act,
						featureId
					})){
					autoUpdateCheckMenu.Enabled = false;
					autoUpdateCheckMenu.Text += Resources.Premium_Feature_;
				}
				// The item is added to the tracked list before RefreshAutoUpdateChecks runs, so
				// the refresh already covers this copy.
				autoUpdateMenuItems.Add(autoUpdateCheckMenu);
				mnuHelp.DropDownItems.Add(autoUpdateCheckMenu);
				RefreshAutoUpdateChecks();
			}
			mnuHelp.DropDownItems.Add(Resources.MainMenu_ConstructHelpMenu_In_App_Tutorial, null, new EventHandler(OnTutorialClicked));
			mnuHelp.DropDownItems.Add(Resources.MainMenu_ConstructHelpMenu_Generate_Log_File__Zip_your_logs_, null, new EventHandler(this.OnGenerateLogClicked));
			mnuHelp.DropDownItems.Add(Resources.MainMenu_ConstructHelpMenu_SupportLink, null, new EventHandler(this.OnSupportClicked));
			mnuHelp.DropDownItems.Add(Resources.MainMenu_ConstructHelpMenu_About, null, new EventHandler(this.OnAboutClicked));
			mnuHelp.Enabled = true;
		} catch (Exception e) {
			// An exception leaves the Help menu with whatever items were added so far, and it is
			// still returned.
			log.Error(StringDecryptor.aca(-671068470), e);
		}
		return mnuHelp;
	}
	/// <summary>
	/// The check mark reflects a marker file in the cache directory: automatic checks show as on
	/// unless versionResult.bdo is true and that file exists.
	/// </summary>
	private void RefreshAutoUpdateChecks() {
		string version, product;
		VersionInfoReader.cmv(out version, out product);
		var updateInfoFactory = new UpdateInfoFactory();
		UpdateInfo versionResult = updateInfoFactory.xc(product, version);
		bool autoUpdatesCheckEnabled = true;
		// For example, with bdo true and the marker file present every tracked copy is unchecked;
		// with bdo false the items are checked whether or not the file exists.
		if (versionResult.bdo && File.Exists(Directories.Cache(AppContext.dou().dot()) + StringDecryptor.aca(-671068370))) {
			autoUpdatesCheckEnabled = false;
		}
		foreach (ToolStripMenuItem item in autoUpdateMenuItems) {
			item.Checked = autoUpdatesCheckEnabled;
		}
	}
	/// <summary>
	/// No CheckOnClick is set, so Checked still holds the state from before the click; the new
	/// state is its inverse and is pushed to every tracked copy.
	/// </summary>
	private void OnAutoUpdateCheckToggled(object sender, EventArgs e) {
		// If the sender is not a menu item, the state defaults to enabled, which deletes the
		// marker file when it exists.
		bool checkForUpdatesNotDisabled = true;
		ToolStripMenuItem tsi = sender as ToolStripMenuItem;
		if (tsi != null) {
			checkForUpdatesNotDisabled = !tsi.Checked;
			foreach (ToolStripMenuItem item in autoUpdateMenuItems){
				item.Checked = checkForUpdatesNotDisabled;
			}
		}
		try {
			// The marker file works in reverse: its absence means update checks are on, so
			// enabling deletes it and disabling creates it.
			if (checkForUpdatesNotDisabled == true && File.Exists(Directories.Cache(AppContext.dou().dot()) + StringDecryptor.aca(-671068370))) {
				File.Delete(Directories.Cache(AppContext.dou().dot()) + StringDecryptor.aca(-671068370));
			}
			else if (checkForUpdatesNotDisabled == false && !File.Exists(Directories.Cache(AppContext.dou().dot()) + StringDecryptor.aca(-671068370))) {
				// File.Create returns an open stream; it is disposed at once so only an empty file
				// is left and no handle stays open.
				File.Create(Directories.Cache(AppContext.dou().dot()) + StringDecryptor.aca(-671068370)).Dispose();
			}
		} catch (Exception ex) {
			log.Error(StringDecryptor.aca(-671068408), ex);
		}
	}
	#endregion Help Menu

	public MenuStrip GetMenuStrip() {
		return menuStrip;
	}

	public ContextMenuStrip GetContextMenu() {
		return contextMenu;
	}

	#region Settings Menu
	/// <summary>
	/// Builds the Settings tree with Startup Options, Display, NAT options, Advanced and Language
	/// submenus; each toggle is added to its tracked list before its Refresh call so the initial
	/// check state is set.
	/// </summary>
	private ToolStripMenuItem BuildSettingsMenu() {
		ToolStripMenuItem settingsMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Settings);
		try {
			ToolStripMenuItem startupMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Startup_Options, null, new EventHandler(OnStartupOptionsClicked));
			startupMenu.ToolTipText = Resources.MainMenu_ConstructSettingsMenu_Control_how_Ixledor_starts_at_boot__Requires_admin_;
			settingsMenu.DropDownItems.Add(startupMenu);
			ToolStripMenuItem displayMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Display);
			settingsMenu.DropDownItems.Add(displayMenu);
			ToolStripMenuItem hotspotOptionsMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_NAT_Options);
			settingsMenu.DropDownItems.Add(hotspotOptionsMenu);
			// The NAT options submenu is tracked so SetNatItemsEnabled can enable or disable it on
			// both strips.
			natMenuItems.Add(hotspotOptionsMenu);
			ToolStripMenuItem advancedMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Advanced);
			settingsMenu.DropDownItems.Add(advancedMenu);
			ToolStripMenuItem popupTogglemenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Show_Notification_Popups, null, new EventHandler(OnPopupsToggled));
			popupMenuItems.Add(popupTogglemenu);
			RefreshPopupChecks();
			displayMenu.DropDownItems.Add(popupTogglemenu);
			ToolStripMenuItem bannersToggleMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Show_News_Banners, null, new EventHandler(this.OnBannersToggled));
			bannersToggleMenu.ToolTipText = String.Format(Resources.MainMenu_ConstructSettingsMenu_BannersTooltip, new object[] { });
			ActionRequest db = ActionRequest.akt();
			int featureId = 12;
			// The banner toggle is disabled and marked premium when the feature check with id 12
			// returns false; RefreshBannerChecks applies the same check again.
			if (!(bool)FeatureServices.auf().cur(FeatureServices.aug(), "", new
					object[] {
						db,
						featureId
			})){
				bannersToggleMenu.Text += Resources.Premium_Feature_;
				bannersToggleMenu.Enabled = false;
			}
			bannerMenuItems.Add(bannersToggleMenu);
			RefreshBannerChecks();
			displayMenu.DropDownItems.Add(bannersToggleMenu);

			ToolStripMenuItem themesMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Display_Theme);
			ToolStripMenuItem themeLightmenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Display_Theme_Light, null, new EventHandler(this.OnThemeLight));
			themesMenu.DropDownItems.Add(themeLightmenu);
			themeLightMenuItems.Add(themeLightmenu);
			// The System theme option exists only on Windows 10 or later, so on older systems
			// themeSystemMenuItems stays empty and its refresh loop does nothing.
			if (OS.IsAtLeastWin10()) {
				ToolStripMenuItem themeSystemmenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Display_Theme_System, null, new EventHandler(this.OnThemeSystem));
				themesMenu.DropDownItems.Add(themeSystemmenu);
				themeSystemMenuItems.Add(themeSystemmenu);
			}
			ToolStripMenuItem themeDarkmenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Display_Theme_Dark, null, new EventHandler(OnThemeDark));
			themesMenu.DropDownItems.Add(themeDarkmenu);
			themeDarkMenuItems.Add(themeDarkmenu);
			displayMenu.DropDownItems.Add(themesMenu);
			RefreshThemeChecks();
			// This item is checked when the power state is AllowSleep; see RefreshSleepChecks.
			ToolStripMenuItem doNotAllowPowerDownMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Allow_Sleep_while_Running, null, new EventHandler(OnSleepToggled));
			sleepMenuItems.Add(doNotAllowPowerDownMenu);
			advancedMenu.DropDownItems.Add(doNotAllowPowerDownMenu);
			RefreshSleepChecks();
			// This item is checked when adapter power management is Disabled; see
			// RefreshAdapterPowerChecks.
			ToolStripMenuItem allowSleepDuringHostingMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Disable_Adapter_Power_Management, null, new EventHandler(OnAdapterPowerToggled));
			adapterPowerMenuItems.Add(allowSleepDuringHostingMenu);
			advancedMenu.DropDownItems.Add(allowSleepDuringHostingMenu);
			RefreshAdapterPowerChecks();
			advancedMenu.DropDownItems.Add(new ToolStripSeparator());

			// The Wi-Fi Direct item is still created and tracked before Windows 10 but is hidden
			// there.
			try {
				ToolStripMenuItem usewifiDirectMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Prefer_Wi_Fi_Direct, null, new EventHandler(OnWifiDirectToggled));
				wifiDirectMenuItems.Add(usewifiDirectMenu);
				advancedMenu.DropDownItems.Add(usewifiDirectMenu);
				usewifiDirectMenu.Visible = OS.IsAtLeastWin10();
				RefreshWifiDirectChecks();
			} catch (Exception e) {
				log.Error(StringDecryptor.aca(-671068655), e);
			}

			try {
				ToolStripMenuItem dhcpDNSOptionsMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Set_DHCP_Range, null, new EventHandler(OnDhcpRangeClicked));
				dhcpDNSOptionsMenu.ToolTipText = Resources.MainMenu_ConstructSettingsMenu_Manually_assign_IP_addresses_for_the_hotspot_and_clients_;
				ActionRequest dd = ActionRequest.akt();
				featureId = 13;
				// The DHCP range item is disabled and marked premium when the feature check with
				// id 13 returns false.
				if (!(bool)FeatureServices.auf().cur(FeatureServices.aug(), "", new
					object[] {
						dd,
						featureId
					})){
					dhcpDNSOptionsMenu.Text += Resources.Premium_Feature_;
					dhcpDNSOptionsMenu.Enabled = false;
				}
				hotspotOptionsMenu.DropDownItems.Add(dhcpDNSOptionsMenu);
			} catch (Exception e) {
				log.Error(StringDecryptor.aca(-671068572), e);
			}

			ToolStripMenuItem automaticUPnPenabledMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_UPnP_Server, null, new EventHandler(OnUpnpToggled));
			upnpMenuItems.Add(automaticUPnPenabledMenu);
			hotspotOptionsMenu.DropDownItems.Add(automaticUPnPenabledMenu);
			RefreshUpnpChecks();

			ToolStripMenuItem pausePolicyCheckInternetMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Pause_On_No_Internet, null, new EventHandler(OnPauseToggled));
			pausePolicyCheckInternetMenu.ToolTipText = Resources.MainMenu_ConstructSettingsMenu_PauseTooltip;
			pauseMenuItems.Add(pausePolicyCheckInternetMenu);
			hotspotOptionsMenu.DropDownItems.Add(pausePolicyCheckInternetMenu);
			RefreshPauseChecks();

			// There is no Refresh call for this toggle; its check state is set only through
			// SetAnyIpItemsChecked, including after OnAnyIpToggled.
			ToolStripMenuItem accessHostOnAnyIpMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructSettingsMenu_Access_Host_via_Any_IP, null, new EventHandler(this.OnAnyIpToggled));
			accessHostOnAnyIpMenu.ToolTipText = Resources.MainMenu_ConstructSettingsMenu_Allows_clients_to_use_any_IP_on_the_host_to_access_the_host_;
			anyIpMenuItems.Add(accessHostOnAnyIpMenu);
			hotspotOptionsMenu.DropDownItems.Add(accessHostOnAnyIpMenu);

			hotspotOptionsMenu.Enabled = true;
			ToolStripMenuItem languageMenu = BuildLanguageMenu();
			settingsMenu.DropDownItems.Add(languageMenu);
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671068489), e);
		}
		return settingsMenu;
	}
	/// <summary>
	/// Each theme handler stores the choice, saves the options, and updates the check marks before
	/// the menus are refreshed.
	/// </summary>
	private void OnThemeDark(object sender, EventArgs e) {
		UiOptionsStore.GetOptions().theme = AppThemes.akg;
		UiOptionsStore.SaveOptions();
		RefreshThemeChecks();
		MenuRefresher.aqi();
	}
	private void OnThemeSystem(object sender, EventArgs e) {
		UiOptionsStore.GetOptions().theme = AppThemes.akf;
		UiOptionsStore.SaveOptions();
		RefreshThemeChecks();
		MenuRefresher.aqi();
	}
	private void OnThemeLight(object sender, EventArgs e) {
		UiOptionsStore.GetOptions().theme = AppThemes.ake;
		UiOptionsStore.SaveOptions();
		RefreshThemeChecks();
		MenuRefresher.aqi();
	}

	/// <summary>
	/// At most one of the three flags is true; a stored theme matching none of them leaves every
	/// theme item unchecked.
	/// </summary>
	private void RefreshThemeChecks() {
		var themeLight = UiOptionsStore.GetOptions().theme == AppThemes.ake;
		var themeSystem = UiOptionsStore.GetOptions().theme == AppThemes.akf;
		var themeDark = UiOptionsStore.GetOptions().theme == AppThemes.akg;

		foreach (ToolStripMenuItem tsmi in themeLightMenuItems) {
			tsmi.Checked = themeLight;
		}
		foreach (ToolStripMenuItem tsmi in themeSystemMenuItems) {
			tsmi.Checked = themeSystem;
		}
		foreach (ToolStripMenuItem tsmi in themeDarkMenuItems) {
			tsmi.Checked = themeDark;
		}
	}

	/// <summary>
	/// Builds one item per available language, tagged with its UseableTongue, and checks the one
	/// whose culture code equals the stored choice.
	/// </summary>
	private ToolStripMenuItem BuildLanguageMenu() {
		ToolStripMenuItem languageMenu = new ToolStripMenuItem(Resources.MainMenu_Languages);
		List<Tongue.UseableTongue> useableTongues = Tongue.GetTongues();
		String chosenCultureString = Tongue.GetChosenCultureString();
		foreach (Tongue.UseableTongue u in useableTongues) {
			string fullName = u.getFullName();
			ToolStripMenuItem languageMenuItem = new ToolStripMenuItem(fullName, null, new EventHandler(OnLanguageSelected));
			languageMenuItem.Tag = u;
			// An entry with a blank culture code produces two items: a system-default item
			// labelled with the installed UI culture's display name and checked when no culture
			// was chosen, followed by an extra item built from a fixed culture.
			if (String.IsNullOrWhiteSpace(u.CultureCode)) {
				Tongue.GetCulture();
				languageMenuItem.Text = Resources.Language_SystemDefault + StringDecryptor.aca(-671068536) + CultureInfo.InstalledUICulture.DisplayName + StringDecryptor.aca(-671058500);
				if (String.IsNullOrWhiteSpace(chosenCultureString)) {
					languageMenuItem.Checked = true;
				}
				languageMenu.DropDownItems.Add(languageMenuItem);
				Tongue.UseableTongue fake = new Tongue.UseableTongue(new CultureInfo(StringDecryptor.aca(-671061912)));
				// The variable is reused, so the common Add below adds this extra item, while the
				// system-default item has already been added just above.
				languageMenuItem = new ToolStripMenuItem(fullName, null, new EventHandler(OnLanguageSelected));
				languageMenuItem.Tag = fake;
				languageMenuItem.Text = fake.getFullName();
				if (fake.CultureCode.Equals(chosenCultureString)) {
					languageMenuItem.Checked = true;
				}
			} else if (u.CultureCode.Equals(chosenCultureString)) {
				languageMenuItem.Checked = true;
			}
			languageMenu.DropDownItems.Add(languageMenuItem);
		}
		return languageMenu;
	}

	/// <summary>
	/// Changing the culture runs on a background thread so the click handler returns at once; if
	/// the item's Tag is not a UseableTongue, a fixed culture string is used instead.
	/// </summary>
	private void OnLanguageSelected(object sender, EventArgs e) {
		ToolStripMenuItem selectedLanguageMenu = sender as ToolStripMenuItem;
		Tongue.UseableTongue tongue = selectedLanguageMenu.Tag as Tongue.UseableTongue;
		TrackedThread tempThread = new TrackedThread(() => {
			if (tongue != null) {
				Tongue.SetCulture(tongue.CultureCode);
			} else {
				Tongue.SetCulture(StringDecryptor.aca(-671067706));
			}
		});
		tempThread.IsBackground = true;
		tempThread.Name = StringDecryptor.aca(-671068537);
		tempThread.Start();
	}
	#endregion Settings Menu

	#region Tools Menu
	/// <summary>
	/// Tools holds only two entries: license activation and the network connections launcher.
	/// </summary>
	private ToolStripMenuItem BuildToolsMenu() {
		ToolStripMenuItem toolsMenu = new ToolStripMenuItem(Resources.MainMenu_ConstructToolsMenu_Tools);
		try {
			toolsMenu.DropDownItems.Add(Resources.MainMenu_ConstructToolsMenu_Activate_License, null, new EventHandler(OnActivateLicenseClicked));
			toolsMenu.DropDownItems.Add(Resources.MainMenu_ConstructToolsMenu_Network_Connections, null, new EventHandler(this.OnNetworkConnectionsClicked));
		} catch (Exception e) {
			log.Error(StringDecryptor.aca(-671068425), e);
		}
		return toolsMenu;
	}
	#endregion Tools Menu

	#region Exit
	/// <summary>
	/// The user is asked about stopping the hotspot only while the sharing status is Running;
	/// otherwise false is passed without a prompt, and a Yes answer alone passes true.
	/// </summary>
	public void OnExit(object sender, EventArgs e) {
		Boolean shouldStopHotspot = true;
		IxledorNOWServiceClient.SharingStatus status = AppShell.dnf().dnh();
		if (status == IxledorNOWServiceClient.SharingStatus.Running){
			shouldStopHotspot = true;
		} else {
			shouldStopHotspot = false;
		}
		if (shouldStopHotspot) {
			if (MessageBox.Show(Resources.MainMenu_Exit_Stop_hotspot_on_exit_, Resources.MainMenu_Exit_Stop_hotspot_on_exit_, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
				shouldStopHotspot = true;
			} else {
				shouldStopHotspot = false;
			}
		}

		SharingController.ckc().cke(shouldStopHotspot);
	}
	#endregion

	#region Console Menu
	/// <summary>
	/// Does nothing when AppShell.dnf() returns null.
	/// </summary>
	public void OnShowWindow(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}
		AppShell.dnf().cha();
	}
	#endregion

	#region Hotspot Options
	/// <summary>
	/// ShowDialog blocks this handler until the DHCP range form is closed.
	/// </summary>
	private void OnDhcpRangeClicked(object sender, EventArgs e) {
		DhcpRangeForm nc = new DhcpRangeForm();
		nc.ShowDialog();
	}

	/// <summary>
	/// Each toggle handler below returns without change when AppShell.dnf() is null; otherwise it
	/// flips the current service value and then refreshes the check marks from the value read back.
	/// </summary>
	private void OnUpnpToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnl()) {
			AppShell.dnf().cgj(false);
		} else {
			AppShell.dnf().cgj(true);
		}
		RefreshUpnpChecks();
	}

	/// <summary>
	/// Toggles between PauseOnNoInternet and NeverPause; any other current policy also switches to
	/// PauseOnNoInternet.
	/// </summary>
	private void OnPauseToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnp() == IxledorNOWServiceClient.PausePolicy.PauseOnNoInternet) {
			AppShell.dnf().cgg(IxledorNOWServiceClient.PausePolicy.NeverPause);
		} else {
			AppShell.dnf().cgg(IxledorNOWServiceClient.PausePolicy.PauseOnNoInternet);
		}
		RefreshPauseChecks();
	}

	/// <summary>
	/// Any state other than PreventSleep, including AllowSleep, switches to PreventSleep.
	/// </summary>
	private void OnSleepToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnm() == IxledorNOWServiceClient.PowerManagementState.PreventSleep) {
			AppShell.dnf().cgg(IxledorNOWServiceClient.PowerManagementState.AllowSleep);
		} else {
			AppShell.dnf().cgg(IxledorNOWServiceClient.PowerManagementState.PreventSleep);
		}
		RefreshSleepChecks();
	}

	/// <summary>
	/// Any state other than Disabled switches to Disabled.
	/// </summary>
	private void OnAdapterPowerToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnn() == IxledorNOWServiceClient.AdapterPowerManagementState.Disabled) {
			AppShell.dnf().cgg(IxledorNOWServiceClient.AdapterPowerManagementState.Enabled);
		} else {
			AppShell.dnf().cgg(IxledorNOWServiceClient.AdapterPowerManagementState.Disabled);
		}
		RefreshAdapterPowerChecks();
	}

	private void OnWifiDirectToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null) {
			return;
		}

		AppShell.dnf().cgl(!AppShell.dnf().doc());
		RefreshWifiDirectChecks();
	}

	/// <summary>
	/// Every Refresh method returns without touching the items when AppShell.dnf() is null, so the
	/// check marks keep their previous state.
	/// </summary>
	public void RefreshUpnpChecks() {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnl()) {
			foreach (ToolStripMenuItem tsi in upnpMenuItems) {
				tsi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsi in upnpMenuItems) {
				tsi.Checked = false;
			}
		}
	}

	public void RefreshPauseChecks() {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnp() == IxledorNOWServiceClient.PausePolicy.PauseOnNoInternet) {
			foreach (ToolStripMenuItem tsi in pauseMenuItems) {
				tsi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsi in pauseMenuItems) {
				tsi.Checked = false;
			}
		}
	}

	/// <summary>
	/// Checked means sleep is allowed, matching the item caption even though the handler toggles
	/// the prevent state.
	/// </summary>
	public void RefreshSleepChecks() {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnm() == IxledorNOWServiceClient.PowerManagementState.AllowSleep) {
			foreach (ToolStripMenuItem tsi in sleepMenuItems) {
				tsi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsi in sleepMenuItems) {
				tsi.Checked = false;
			}
		}
	}

	public void RefreshAdapterPowerChecks() {
		if (AppShell.dnf() == null) {
			return;
		}

		if (AppShell.dnf().dnn() == IxledorNOWServiceClient.AdapterPowerManagementState.Disabled) {
			foreach (ToolStripMenuItem tsi in adapterPowerMenuItems) {
				tsi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsi in adapterPowerMenuItems) {
				tsi.Checked = false;
			}
		}
	}

	public void RefreshWifiDirectChecks() {
		if (AppShell.dnf() == null) {
			return;
		}

		foreach (ToolStripMenuItem tsi in wifiDirectMenuItems) {
			tsi.Checked = AppShell.dnf().doc();
		}
	}

	/// <summary>
	/// The flag is flipped in memory and the check marks are updated before the options are saved.
	/// </summary>
	private void OnPopupsToggled(object sender, EventArgs e) {
		UiOptionsStore.GetOptions().showPopups = !UiOptionsStore.GetOptions().showPopups;
		RefreshPopupChecks();
		UiOptionsStore.SaveOptions();
	}

	/// <summary>
	/// Any failure to open the store is reported through ErrorReporter with a fixed error code
	/// rather than being thrown.
	/// </summary>
	private void OnUpgradeClicked(object sender, EventArgs e) {
		try {
			Lib.DoStore(null);
		} catch (Exception storeException) {
			ErrorReporter.ReportException(new Errors { errorText = Resources.ErrorNumbers_UI_STORE_LAUNCH, errorCode = 3473956865u }, Resources.MainMenu_LaunchEmbeddedStore_Could_not_launch_store, log, storeException, null, null);
		}
	}

	/// <summary>
	/// Enabled follows the feature check with id 12, and Checked follows the stored showAdspace
	/// flag, independently; a disabled item can still show as checked.
	/// </summary>
	private void RefreshBannerChecks() {
		ActionRequest dc = ActionRequest.akt();
		int featureId = 12;
		if (!(bool)FeatureServices.auf().cur(FeatureServices.aug(), "", new
					object[] {
						dc,
						featureId
					})){
			foreach (ToolStripMenuItem tsmi in bannerMenuItems) {
				tsmi.Enabled = false;
			}
		} else {
			foreach (ToolStripMenuItem tsmi in bannerMenuItems) {
				tsmi.Enabled = true;
			}
		}
		if (UiOptionsStore.GetOptions().showAdspace) {
			foreach (ToolStripMenuItem tsmi in bannerMenuItems) {
				tsmi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsmi in bannerMenuItems) {
				tsmi.Checked = false;
			}
		}
	}

	/// <summary>
	/// Flips showAdspace, updates every copy, saves, then calls AppShell.dnf().cgk() with no
	/// argument, without the null check the other toggles use.
	/// </summary>
	private void OnBannersToggled(object sender, EventArgs e) {
		UiOptionsStore.GetOptions().showAdspace = !UiOptionsStore.GetOptions().showAdspace;
		RefreshBannerChecks();
		UiOptionsStore.SaveOptions();
		AppShell.dnf().cgk();
	}

	private void RefreshPopupChecks() {
		if (UiOptionsStore.GetOptions().showPopups) {
			foreach (ToolStripMenuItem tsmi in popupMenuItems) {
				tsmi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsmi in popupMenuItems) {
				tsmi.Checked = false;
			}
		}
	}
	#endregion Hotspot Options

	#region helpMenu
	/// <summary>
	/// Passes true to Lib.DoUpdate and reports any exception with a fixed error code.
	/// </summary>
	public void OnCheckUpdatesClicked(object sender, EventArgs e) {
		try {
			Lib.DoUpdate(true, null);
		} catch (Exception browserException) {
			ErrorReporter.ReportException(new Errors { errorText = Resources.MainMenu_UpdateCheck_Could_not_check_for_version_update_, errorCode = 3473977345u }, Resources.MainMenu_UpdateCheck_Browser_Error, log, browserException, null, null);
		}
	}

	public void OnGenerateLogClicked(object sender, EventArgs e) {
		try {
			Commands.Start(StringDecryptor.aca(-671068313), null, null);
		} catch (Exception ex) {
			log.Error(StringDecryptor.aca(-671068346), ex);
		}
	}

	/// <summary>
	/// The main window is shown first when it is hidden, then chg() is called on it.
	/// </summary>
	public void OnTutorialClicked(object sender, EventArgs e) {
		if (!AppShell.dnf().Visible) {
			AppShell.dnf().cha();
		}
		AppShell.dnf().chg();
	}

	/// <summary>
	/// The catch covers only creating and starting the thread; an exception thrown inside the
	/// lambda happens on the new thread and is not caught here.
	/// </summary>
	public void OnNetworkConnectionsClicked(object sender, EventArgs e) {
		try{
			new TrackedThread(() => {
				Ixledor.LibNetworkFunctions.Networks.ShowNetworkConnections();
			}){Name = StringDecryptor.aca(-671068256)}.Start();
		}catch(Exception ex){
			ErrorReporter.ReportException(new Errors { errorText = Resources.MainMenu_NetworkAdapters_Could_open_Network_Connections_, errorCode = 3473973251u }, Resources.MainMenu_NetworkAdapters_Program_not_found, log, ex, null, null);
		}
	}

	public void OnLoClicked(object sender, EventArgs e) {
		Lib.DoLo(null);
	}

	public void OnActivateLicenseClicked(object sender, EventArgs e) {
		Lib.DoAct(null);
	}

	/// <summary>
	/// The executable path is the install directory joined with a fixed file name; launch failures
	/// are only logged.
	/// </summary>
	private void OnStartupOptionsClicked(object sender, EventArgs e) {
		try {
			Commands.Start(Directories.Install(InstallLocation.ddl) + StringDecryptor.aca(-671068285), null, null);
		} catch (Exception ex) {
			log.Error(StringDecryptor.aca(-671068178), ex);
		}
	}

	/// <summary>
	/// Show is modeless, so each click opens another About window.
	/// </summary>
	public void OnAboutClicked(object sender, EventArgs e) {
		AboutForm aboutForm = new AboutForm();
		aboutForm.Show();
	}

	public void OnSupportClicked(object sender, EventArgs e) {
		try {
			// The support URL is concatenated from fixed fragments, two AppContext values, URL
			// variables and a suffix, in that order.
			Commands.LaunchUrl(StringDecryptor.aca(-671061371) + AppContext.dou().cmf + StringDecryptor.aca(-671057808) + AppContext.dou().cls + StringDecryptor.aca(-671066608) + UrlDecoration.GetUrlVariables(false) + UrlSuffixProvider.atp());
		} catch (Exception ex) {
			log.Error(StringDecryptor.aca(-671068217), ex);
		}
	}
	#endregion

	/// <summary>
	/// Sets the check state on every tracked Any IP copy; OnAnyIpToggled uses it to show the value
	/// read back after toggling.
	/// </summary>
	public void SetAnyIpItemsChecked(bool isOn) {
		foreach (ToolStripMenuItem tsmi in anyIpMenuItems) {
			tsmi.Checked = isOn;
		}
	}
	private void OnAnyIpToggled(object sender, EventArgs e) {
		if (AppShell.dnf() == null){
			return;
		}

		if (AppShell.dnf().dnv()){
			AppShell.dnf().cgk(false);
		}else{
			AppShell.dnf().cgk(true);
		}
		SetAnyIpItemsChecked(AppShell.dnf().dnv());
	}
	/// <summary>
	/// Despite the parameter name, this sets Enabled, not Visible, on the tracked NAT options
	/// submenus.
	/// </summary>
	internal void SetNatItemsEnabled(bool visible) {
		foreach (ToolStripMenuItem item in natMenuItems) {
			item.Enabled = visible;
		}
	}
	/// <summary>
	/// A parameterless target for BeginInvoke through RefreshCallback, so a rebuild queued from
	/// another thread runs again on the UI thread.
	/// </summary>
	private void InvokeRebuild() {
		RebuildMenus();
	}
	private delegate void RefreshCallback();
}
