/*
 * Builds the application's menu bar and its context menu, filling both with the same Settings,
 * Tools, plugin and Help menus, plus Show, Upgrade and Exit entries on the context menu.
 * RebuildMenus clears everything and rebuilds it, moving itself onto the menu strip's UI thread
 * when needed. Each Construct…Menu method is called twice, once per strip, so the two menus get
 * separate item objects. Every toggle item is recorded in a per-setting list as it is built, and
 * the Refresh…/…TextExec methods and click handlers walk those lists so both copies show the same
 * checked or enabled state. Settings are read from and written to MainForm's instance, display
 * options to UIOptionsStore, and some features are gated through IsProductFeatureEnabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceModel;
using Ixledor;
using Ixledor.Branding;
using Ixledor.ServiceComms;
using Ixledor.Library;
using Ixledor.Library.Threading;
using Ixledor.Library.UrlServices;
using Ixledor.UiElements;
using Ixledor.LibTongue;
using Ixledor.Plugin.UI;
using Ixledor.Plugin;
using System.Globalization;

internal sealed partial class MainMenuBuilder
{
	/// <summary>
	/// One logger for the class; it is also handed to SmartLock in GetInstance and to ErrorReporter
	/// in the click handlers.
	/// </summary>
	private static readonly log4net.ILog DEBUG = log4net.LogManager.GetLogger(typeof(MainMenuBuilder));

	/// <summary>
	/// Menu bar for the main window; GetMenuStrip hands it out.
	/// </summary>
	private MenuStrip menuStrip;
	/// <summary>
	/// Context menu; it gets copies of the menu bar's menus plus a Show entry at the top and an
	/// Exit entry at the bottom.
	/// </summary>
	private ContextMenuStrip contextMenu;

	/// <summary>
	/// Only the Show entry is added here; RebuildMenus empties it before each build.
	/// </summary>
	private List<ToolStripItem> removableMenuItems = new List<ToolStripItem>();
	private List<ToolStripMenuItem> upgradeLinkToolMenus = new List<ToolStripMenuItem>();
	/// <summary>
	/// Each list from here down holds every copy, across both menus, of one setting's item, so one
	/// refresh updates them all; RebuildMenus must clear them before rebuilding or stale items
	/// would keep receiving updates.
	/// </summary>
	private List<ToolStripMenuItem> dockNotificationToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> buildNotificationToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> pauseNetworkNotificationToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> saveSleepSettingToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> saveAdapterSettingToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> upnpServerToolMenus = new List<ToolStripMenuItem> ();
	private List<ToolStripMenuItem> causeNetworkErrorToolMenus = new List<ToolStripMenuItem> ();
	private List<ToolStripMenuItem> autoUpdateCheckToolMenus = new List<ToolStripMenuItem>();
	private List<ToolStripMenuItem> accessHostIPToolMenus = new List<ToolStripMenuItem> ();
	private List<ToolStripMenuItem> NATToolMenus = new List<ToolStripMenuItem> ();
	private List<ToolStripMenuItem> wifidirectToolMenus = new List<ToolStripMenuItem> ();

	/// <summary>
	/// Creates both strips using Fonts.DefaultFont at each strip's own default size, then fills
	/// them with RebuildMenus.
	/// </summary>
	public MainMenuBuilder ()
	{
		try {
			menuStrip = new MenuStrip ();
			menuStrip.Font = new System.Drawing.Font (Fonts.DefaultFont, menuStrip.Font.Size, System.Drawing.FontStyle.Regular);

			contextMenu = new ContextMenuStrip ();
			contextMenu.Font = new System.Drawing.Font (Fonts.DefaultFont, contextMenu.Font.Size, System.Drawing.FontStyle.Regular);

			RebuildMenus ();
		} catch (Exception) {

		}
	}

	private static MainMenuBuilder singleton = null;

	/// <summary>
	/// Creates the single instance on first call while holding a SmartLock named "MainMenuBuilder"
	/// with a 5000 timeout, so two threads cannot both construct it; the first caller also pays for
	/// building every menu.
	/// </summary>
	static internal MainMenuBuilder GetInstance() {
		using (new SmartLock("MainMenuBuilder", DEBUG, 5000)) {
			if (singleton == null) {
				singleton = new MainMenuBuilder ();
			}
		}
		return singleton;
	}

	/// <summary>
	/// Loads the product catalog on every call and runs the filter of the first entry whose Order
	/// equals featureId, passing the catalog itself. With no matching entry it returns false, so an
	/// unknown id counts as disabled; for example, if id 11 has no entry, RebuildMenus shows the
	/// Upgrade Now item.
	/// </summary>
	private static bool IsProductFeatureEnabled(int featureId)
	{
		ProductBase catalog = ProductCatalog.LoadFromResource ();
		foreach (PrioritizedFilter filter in catalog.Products) {
			if (filter.Order == featureId) {
				return filter.Filter.Invoke (catalog);
			}
		}
		return false;
	}

	/// <summary>
	/// Called from a thread other than the UI thread, and only once the strip has a live handle, it
	/// posts RerunProgram with BeginInvoke and returns at once without waiting. Without a handle it
	/// runs on the calling thread. Each section below has its own try, so a failing section leaves
	/// the others built.
	/// </summary>
	public void RebuildMenus(){
		if (menuStrip.InvokeRequired && menuStrip.IsHandleCreated && !menuStrip.IsDisposed) {
			menuStrip.BeginInvoke (new RebuildMenusInvoker (RerunProgram));
			return;
		}

		//Empty the lists
		try{
			// Both strips and all tracking lists are emptied first because the Construct methods
			// only append.
			menuStrip.Items.Clear();
			contextMenu.Items.Clear();
			removableMenuItems.Clear();
			upgradeLinkToolMenus.Clear ();
			dockNotificationToolMenus.Clear ();
			NATToolMenus.Clear ();
			pauseNetworkNotificationToolMenus.Clear ();
			saveSleepSettingToolMenus.Clear ();
			saveAdapterSettingToolMenus.Clear ();
			upnpServerToolMenus.Clear ();
			causeNetworkErrorToolMenus.Clear ();
			autoUpdateCheckToolMenus.Clear ();
			accessHostIPToolMenus.Clear ();
			buildNotificationToolMenus.Clear ();
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (102-106)", e);}

		try{
			// The label is formatted with the theme's short name; clicking it runs
			// OnToggleService, which shows the main window.
			ToolStripMenuItem showIxledorToolMenu = new ToolStripMenuItem(
				String.Format(Ixledor.LibTongue.Properties.Resources.MainMenu_flowMenu_Show__0_, ThemeProvider.GetTheme().NameShort),
				null,
				new EventHandler(OnToggleService)
			);
			removableMenuItems.Add(showIxledorToolMenu);
			contextMenu.Items.Add(showIxledorToolMenu);
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (110-114)", e);}

		try{
			ToolStripSeparator separatorContextMenu = new ToolStripSeparator ();
			contextMenu.Items.Add (separatorContextMenu);
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (118-120)", e);}

		//Build the settings menu
		 try{
			// Built twice because a ToolStripItem can sit in only one ToolStrip; adding the same
			// item to the context menu would move it off the menu bar. The second build also adds
			// a second copy of each toggle to the tracking lists.
			ToolStripMenuItem theAppMenu = ConstructMainSettingsMenu();
			menuStrip.Items.Add (theAppMenu);
			contextMenu.Items.Add (ConstructMainSettingsMenu());
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (124-127)", e);}

		//Build the tools menu
		try{
			ToolStripMenuItem theToolsMenu = ConstructToolsMenu();
			menuStrip.Items.Add(theToolsMenu);
			contextMenu.Items.Add (ConstructToolsMenu());
		} catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (131-134)", e);}

		//Build the plugin menu
           try {
			// Each plugin has its own try, so one bad plugin is logged and the rest still load;
			// the outer catch covers MenuPlugins itself failing.
			foreach (AvailablePlugin availablePlugin in PluginHost.GetInstance().MenuPlugins()) {
                   try {
                       IMenuPlugin plugin = (IMenuPlugin)availablePlugin.Instance;
                       menuStrip.Items.Add(plugin.Menu);
                       // The plugin gives one item, which only one strip can hold, so the tray menu
                       // gets an item that shares its drop-down and passes its click on.
                       contextMenu.Items.Add(new ToolStripMenuItem(plugin.Menu.Text, plugin.Menu.Image, (sender, e) => plugin.Menu.PerformClick()) { DropDown = plugin.Menu.DropDown });
                   } catch (Exception iex) {
                       DEBUG.Error("Error loading plugin into menu." + availablePlugin.Instance.Name, iex);
                   }
                   
               }
           } catch (Exception e) {
               DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (145-156)",e);
           }

		//Build the help menu
		try{
			ToolStripMenuItem theHelpMenu = ConstructMainHelpMenu ();
			menuStrip.Items.Add(theHelpMenu);
			contextMenu.Items.Add (ConstructMainHelpMenu ());
		} catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (159-162)", e);}

		// The upgrade entry appears only while feature 11 is off. The context menu copy is made
		// through the Add(text, image, handler) overload, which builds a separate item with the
		// same click handler.
		if (!IsProductFeatureEnabled (11)) {
			try{
				// upgrade now
				ToolStripMenuItem upgradeLink = new ToolStripMenuItem(
					Ixledor.LibTongue.Properties.Resources.MainMenu_flowMenu_Upgrade_Now,
					null,
					new EventHandler(upgradeLink_Click)
				);
				menuStrip.Items.Add(upgradeLink);
				contextMenu.Items.Add(Ixledor.LibTongue.Properties.Resources.MainMenu_flowMenu_Upgrade_Now, null, new EventHandler(upgradeLink_Click));
			} catch(Exception e) {DEBUG.Error("C:\\Users\\devuser\\Documents\\Visual Studio 2015\\Projects\\Ixledor\\Clients\\Win\\MainMenuBuilder.cs(168-175)",e);}
		}
		// Only the context menu gets Exit, after a separator, as its last entry.
		try {
			contextMenu.Items.Add (new ToolStripSeparator ());
			contextMenu.Items.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_flowMenu_Exit, null, new EventHandler (OnExitClicked));
		} catch (Exception e) {DEBUG.Error("C:\\Users\\devuser\\Documents\\Visual Studio 2015\\Projects\\Ixledor\\Clients\\Win\\MainMenuBuilder.cs(178-181)", e);}

	}

	
	/// <summary>
	/// Produces Settings with Startup Options and the Display, NAT Options, Advanced and Languages
	/// submenus. Each toggle is added to its tracking list before its refresh method runs, so the
	/// refresh also reaches the new copy. Errors after a partial build are logged, and the partly
	/// filled menu is still returned.
	/// </summary>
	private ToolStripMenuItem ConstructMainSettingsMenu ()
	{
		ToolStripMenuItem advanced;
		ToolStripMenuItem display, nat;
		ToolStripMenuItem theMainSettingsMenu = new ToolStripMenuItem (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Settings);
		try {
			ToolStripMenuItem theStartIntention = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Startup_Options,
				null,
				new EventHandler (ConstructStartOptions_Set));
               
			theStartIntention.ToolTipText = Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Control_how_Ixledor_starts_at_boot__Requires_admin_;
			theMainSettingsMenu.DropDownItems.Add (theStartIntention);
               // Display >
               display = new ToolStripMenuItem(Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Display);
			theMainSettingsMenu.DropDownItems.Add (display);
			display.DropDownOpening += new EventHandler (ConstructOptions_Click);

               nat = new ToolStripMenuItem(Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_NAT_Options);
			theMainSettingsMenu.DropDownItems.Add (nat);
			// Recorded so SetNatItemsEnabled can grey out the whole NAT submenu in both copies.
			NATToolMenus.Add (nat);

               // Advanced >
               advanced = new ToolStripMenuItem(Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Advanced);
			theMainSettingsMenu.DropDownItems.Add (advanced);

			//Display Menu Items
			ToolStripMenuItem alertPoints = new ToolStripMenuItem (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Show_Notification_Popups, null, new EventHandler (ConstructPopups));
			dockNotificationToolMenus.Add (alertPoints);
			// Sets the new item's check from UIOptionsStore's showPopups.
			dockNotificationTextExec ();
			display.DropDownItems.Add (alertPoints);

			ToolStripMenuItem adspace = new ToolStripMenuItem (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Show_News_Banners, null, new EventHandler (ConstuctAdspaceToggle));
               adspace.ToolTipText = String.Format(Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_BannersTooltip);

			// With feature 12 off, the text gets the pro-feature note and the item is disabled;
			// buildNotificationTextExec then sets Enabled again from the same check, together with
			// Checked from showAdspace.
			if (!IsProductFeatureEnabled (12)) {
				adspace.Text += MainForm.GetProFeatureMessage();
				adspace.Enabled = false;
			}

			buildNotificationToolMenus.Add (adspace);
			buildNotificationTextExec ();
			display.DropDownItems.Add (adspace);


			//Advanced Menu Items
			ToolStripMenuItem causeNetworkMenuItem = new ToolStripMenuItem (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Allow_Sleep_while_Running, null, new EventHandler (ConstructSaveSleepSetting_Click));
			saveSleepSettingToolMenus.Add (causeNetworkMenuItem);
			advanced.DropDownItems.Add (causeNetworkMenuItem);
			RefreshSleepChecked ();

			ToolStripMenuItem saveAdapterMenuItem = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Disable_Adapter_Power_Management,
				null,
				new EventHandler (ConstructSaveAdapterSetting_Click));
			saveAdapterSettingToolMenus.Add (saveAdapterMenuItem);
			advanced.DropDownItems.Add (saveAdapterMenuItem);
			RefreshAdapterPowerChecked ();
			advanced.DropDownItems.Add (new ToolStripSeparator ());

			// Own try so a failure here still lets the DHCP, UPnP, pause and access-IP items be
			// built.
			try{
			ToolStripMenuItem wifidirect = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Prefer_Wi_Fi_Direct,
				null,
				new EventHandler (ConstructPreWifi_Click));
			wifidirectToolMenus.Add (wifidirect);
			advanced.DropDownItems.Add (wifidirect);
			// Hidden unless OS.IsAtLeastWin10 returns true, but it is still tracked and refreshed.
			wifidirect.Visible = OS.IsAtLeastWin10 ();

			RefreshWifiDirectChecked ();
			}
			catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (277-283)",e);}
               
               //Access router advanced settings
			try{
			ToolStripMenuItem dhcpRange = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Set_DHCP_Range,
				null, new EventHandler (ConstructDHCPRange_Click));
			dhcpRange.ToolTipText = Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Manually_assign_IP_addresses_for_the_hotspot_and_clients_;
			
			// Feature 13 gates this item; the suffix comes from GetMaxFeatureMessage rather than
			// the pro-feature message.
			if (!IsProductFeatureEnabled (13)) {
				dhcpRange.Text += MainForm.GetMaxFeatureMessage();
				dhcpRange.Enabled = false;
			}

			nat.DropDownItems.Add (dhcpRange);
			} catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (292-301)",e);}

			//Enable UPNP
			ToolStripMenuItem upnpItem = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_UPnP_Server,
				null, new EventHandler (ConstructEnableUPNP_Click));
			upnpServerToolMenus.Add (upnpItem);
			nat.DropDownItems.Add (upnpItem);
			RefreshUpnpChecked ();

			//Pause on no internet
			ToolStripMenuItem pauseItem = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Pause_On_No_Internet, null, new EventHandler (ConstructSetPausePolicy_Click));
			pauseItem.ToolTipText = Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_PauseTooltip;
			pauseNetworkNotificationToolMenus.Add (pauseItem);
			nat.DropDownItems.Add (pauseItem);
			RefreshPauseChecked ();

			//Set access host via any IP address on the host
			ToolStripMenuItem accessip = new ToolStripMenuItem (
				Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Access_Host_via_Any_IP,
				null,
				new EventHandler (ConstructEnableAccessIP_Click));
			accessip.ToolTipText = Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructSettingsMenu_Allows_clients_to_use_any_IP_on_the_host_to_access_the_host_;
			accessHostIPToolMenus.Add (accessip);
			// Its checked state is not set here; it changes only through
			// SetAccessHostItemsChecked, which the click handler also calls.
			nat.DropDownItems.Add (accessip);

			// Each rebuild re-enables NAT Options; SetNatItemsEnabled may disable it again
			// afterwards.
			nat.Enabled = true;
			//Languages
			ToolStripMenuItem theResetMenu = ConstructLanguagesMenu ();
			theMainSettingsMenu.DropDownItems.Add (theResetMenu);
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (324-333)",e);}
		return theMainSettingsMenu;
	}
	/// <summary>
	/// Adds one item per Tongue.UseableTongue, with the tongue stored in Tag for the click handler,
	/// checked when its CultureCode equals the chosen culture string. A tongue with a blank
	/// CultureCode is shown as the system default with InstalledUICulture's display name, checked
	/// when no culture is chosen, and an extra en-US item is then built and added by the shared Add
	/// at the bottom. For tongues [default, fr-FR], the menu reads default, English (en-US), fr-FR.
	/// </summary>
	private ToolStripMenuItem ConstructLanguagesMenu ()
	{
		ToolStripMenuItem theReset;
		ToolStripMenuItem theMainSettingsMenu = new ToolStripMenuItem (
			Ixledor.LibTongue.Properties.Resources.MainMenu_Languages
		);
		List<Tongue.UseableTongue> tongues = Tongue.GetTongues ();
		string preferredCulture = Tongue.GetChosenCultureString ();
		string tag;
		foreach(Tongue.UseableTongue tongue in tongues){
			tag = tongue.getFullName ();
			theReset = new ToolStripMenuItem (tag, null, new EventHandler (ConstuctLanguageItem_Click));
			theReset.Tag = tongue;
			if (string.IsNullOrWhiteSpace (tongue.CultureCode)) {
				// We have an option of "use system default"
				var curculture = Tongue.GetCulture ();
				theReset.Text = Ixledor.LibTongue.Properties.Resources.Language_SystemDefault + ":  " + CultureInfo.InstalledUICulture.DisplayName + " ";
				if (string.IsNullOrWhiteSpace (preferredCulture)) {
					theReset.Checked = true;
				}
				theMainSettingsMenu.DropDownItems.Add (theReset);
				Tongue.UseableTongue replacementTongue = new Tongue.UseableTongue (new CultureInfo ("en-US"));
				theReset = new ToolStripMenuItem (tag, null, new EventHandler (ConstuctLanguageItem_Click));
				theReset.Tag = replacementTongue;
				theReset.Text = replacementTongue.getFullName ();
				if (replacementTongue.CultureCode.Equals (preferredCulture)) {
					theReset.Checked = true;
				}
			} else if(tongue.CultureCode.Equals(preferredCulture)) theReset.Checked = true;
			theMainSettingsMenu.DropDownItems.Add (theReset);
		}
		return theMainSettingsMenu;
	}

	/// <summary>
	/// Switches language on a new thread running LanguageSwitcher.SwitchLanguage with the clicked
	/// item's tongue. The thread is a background thread, so it does not keep the process alive at
	/// exit, and its name carries its managed thread id.
	/// </summary>
	private void ConstuctLanguageItem_Click(object sender, EventArgs e){
		System.Threading.Thread watchForDataChanges = new System.Threading.Thread(new
			System.Threading.ThreadStart(new LanguageSwitcher(){
			tongue = (sender as ToolStripMenuItem).Tag as Tongue.UseableTongue
		}.SwitchLanguage));
		watchForDataChanges.IsBackground = true;
		watchForDataChanges.Name = "DChanges-" + watchForDataChanges.ManagedThreadId;
		watchForDataChanges.Start();
	}

	//THIS IS FOR THE TOOLS
	private ToolStripMenuItem ConstructToolsMenu ()
	{
		// Holds Activate License and Network Connections; adding both inside one try means a
		// failure on the first skips the second.
		ToolStripMenuItem theToolsMenu = new ToolStripMenuItem (
			Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructToolsMenu_Tools
		);
		try{
		theToolsMenu.DropDownItems.Add (
			Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructToolsMenu_Activate_License,
			null, new EventHandler (OnActivateLicense));

		theToolsMenu.DropDownItems.Add (
			Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructToolsMenu_Network_Connections,
			null, new EventHandler (OnOpenNetworkConnections));
		}
		catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (388-400)",e);}
		return theToolsMenu;
	}

	private ToolStripMenuItem ConstructMainHelpMenu ()
	{


		// The two update items appear only when the theme's ShowUpdateCheck is set; Tutorial, log
		// file, support and About always follow.
		ToolStripMenuItem theMainHelpMenu = new ToolStripMenuItem (
			Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_Help
		);
		try {
		if (ThemeProvider.GetTheme ().ShowUpdateCheck) {
			theMainHelpMenu.DropDownItems.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_Check_for_Updates, null, new EventHandler (OnCheckForUpdates));
				ToolStripMenuItem autoUpdateCheck = new ToolStripMenuItem (
					Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_Automatic_Update_Check,
					null,
					this.ConstructAutoUpdateCheck_Check);

			// Feature 15 off leaves the automatic-check item visible but disabled, with the
			// pro-feature note appended.
			if (!IsProductFeatureEnabled (15)) {
				autoUpdateCheck.Enabled = false;
				autoUpdateCheck.Text += MainForm.GetProFeatureMessage();
			}
			autoUpdateCheckToolMenus.Add (autoUpdateCheck);
			DEBUG.Debug("C:\\Users\\devuser\\Documents\\Visual Studio 2015\\Projects\\Ixledor\\Clients\\Win\\MainMenuBuilder.cs"+autoUpdateCheck.Text);
			theMainHelpMenu.DropDownItems.Add (autoUpdateCheck);

			// Runs after the item is added to autoUpdateCheckToolMenus so it sets this copy's
			// check too.
			ConstructAutoUpdateCheck ();
		}

		theMainHelpMenu.DropDownItems.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_In_App_Tutorial, null, new EventHandler (OnShowTutorial));
		theMainHelpMenu.DropDownItems.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_Generate_Log_File__Zip_your_logs_, null, new EventHandler (OnGenerateLogFile));
		theMainHelpMenu.DropDownItems.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_SupportLink, null, new EventHandler (OnSupportLink));
		theMainHelpMenu.DropDownItems.Add (Ixledor.LibTongue.Properties.Resources.MainMenu_ConstructHelpMenu_About, null, new EventHandler (OnShowAbout));
		theMainHelpMenu.Enabled = true;
		} catch(Exception e) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (447-453)",e);}
		return theMainHelpMenu;
	}

	/// <summary>
	/// Shows every automatic-update item checked unless both the probe record built from the stored
	/// license fields succeeds and the marker file exists in the cache folder. The folder path is
	/// joined to the file name by plain concatenation, so the folder string must already end with a
	/// separator.
	/// </summary>
	private void ConstructAutoUpdateCheck(){
		string dest;
		string direct;
		LicenseStore.TryLoadLicenseFields (out direct, out dest);

		CacheFileStore m = new CacheFileStore ();
		ProbeResult dres = m.BuildRecord(dest, direct);

		bool val = true;
		if (dres.success && System.IO.File.Exists (Ixledor.Library.Directories.Cache(AppInfoProvider.GetInstance().GetAppName()) + @"DONTTURNOFFAUTOUPDATES.txt")) {
			val = false;
		}
		foreach (ToolStripMenuItem tsmi in autoUpdateCheckToolMenus) {
			tsmi.Checked = val;
		}
	}

	/// <summary>
	/// Nothing in this file sets CheckOnClick, so Checked still holds the state from before the
	/// click and val becomes its opposite for every copy. Turning on deletes the marker file and
	/// turning off creates it empty, which ConstructAutoUpdateCheck reads as off. If sender is not
	/// a ToolStripMenuItem, val stays true and the marker is removed.
	/// </summary>
	private void ConstructAutoUpdateCheck_Check(object sender, EventArgs e){
		bool val = true;
		ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
		if (tsmi != null) {
			val = !tsmi.Checked;
			foreach (ToolStripMenuItem tsmi2 in autoUpdateCheckToolMenus) {
				tsmi2.Checked = val;
			}
		}

		try{
			if (val && System.IO.File.Exists (Ixledor.Library.Directories.Cache(AppInfoProvider.GetInstance().GetAppName()) + @"DONTTURNOFFAUTOUPDATES.txt")) {
				System.IO.File.Delete (Ixledor.Library.Directories.Cache(AppInfoProvider.GetInstance().GetAppName()) + @"DONTTURNOFFAUTOUPDATES.txt");
			} else if (!val && !System.IO.File.Exists (Ixledor.Library.Directories.Cache(AppInfoProvider.GetInstance().GetAppName()) + @"DONTTURNOFFAUTOUPDATES.txt")) {
				// Dispose closes the handle File.Create returns, so a later Delete of the marker
				// is not blocked.
				System.IO.File.Create(Ixledor.Library.Directories.Cache(AppInfoProvider.GetInstance().GetAppName()) + @"DONTTURNOFFAUTOUPDATES.txt").Dispose();
			}
		}
		catch(Exception err) {DEBUG.Error("C:/Users/devuser/Documents/Visual Studio 2015/Projects/Ixledor/Clients/Win/MainMenuBuilder.cs (489-497)",err);}
	}
	/// <returns>The menu strip.</returns>
	public MenuStrip GetMenuStrip ()
	{
		return menuStrip;
	}

	public ContextMenuStrip GetContextMenuStrip ()
	{
		return contextMenu;
	}

	#region Dynamic ToolMenu Items

	private void ConstructOptions_Click (object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Asks only while sharing is Running, using the same text as both message and caption; Yes
	/// passes true, No passes false. For any other status, false is passed with no prompt. Either
	/// way the application then exits through TrayApplication.
	/// </summary>
	public void OnExitClicked (object sender, EventArgs e)
	{
		bool shouldShutdown = true;

		// Ask the user if they want to exit if currently running
		IxledorNOWServiceClient.SharingStatus status = MainForm.GetInstance().GetSharingStatus();
		if (status == IxledorNOWServiceClient.SharingStatus.Running)
			shouldShutdown = true;
		else
			shouldShutdown = false;

		if (shouldShutdown)
		{
			if (MessageBox.Show(Ixledor.LibTongue.Properties.Resources.MainMenu_Exit_Stop_hotspot_on_exit_, Ixledor.LibTongue.Properties.Resources.MainMenu_Exit_Stop_hotspot_on_exit_, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				shouldShutdown = true;
			else
				shouldShutdown = false;
		}
		TrayApplication.GetInstance().ExitApplication(shouldShutdown);
	}

	//Start Showing the Window
	public void OnToggleService (object sender, EventArgs e)
	{
		// Only shows the main window, and does nothing if MainForm has no instance.
		if (null == MainForm.GetInstance ())
			return;

		MainForm.GetInstance ().ShowMainWindow ();
	}

	private void ConstructDHCPRange_Click (object sender, EventArgs e)
	{
		IpRangeChooserForm form = new IpRangeChooserForm ();
		form.ShowDialog ();
	}

	/// <summary>
	/// Flips the UPnP setting, then re-reads it through RefreshUpnpChecked so every copy matches
	/// what MainForm reports, not just the clicked item.
	/// </summary>
	private void ConstructEnableUPNP_Click (object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		if (MainForm.GetInstance ().GetUpnpServerEnabled ()) {
			MainForm.GetInstance ().SetUpnpServerEnabled (false);
		} else {
			MainForm.GetInstance ().SetUpnpServerEnabled (true);
		}

		RefreshUpnpChecked ();
	}
	/// <summary>
	/// Pause becomes Ignore; any other policy becomes Pause.
	/// </summary>
	private void ConstructSetPausePolicy_Click (object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		//Toggle the internet pause policy
		if (MainForm.GetInstance ().GetPausePolicy () == IxledorNOWServiceClient.PausePolicy.Pause) {
			MainForm.GetInstance ().SetPausePolicy (IxledorNOWServiceClient.PausePolicy.Ignore);
		} else {
			MainForm.GetInstance ().SetPausePolicy (IxledorNOWServiceClient.PausePolicy.Pause);
		}
		RefreshPauseChecked ();
	}
	/// <summary>
	/// Enabled becomes Disabled; any other state becomes Enabled.
	/// </summary>
	private void ConstructSaveSleepSetting_Click (object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		if (MainForm.GetInstance ().GetPowerManagement () == IxledorNOWServiceClient.PowerManagementState.Enabled) {
			MainForm.GetInstance ().SetPowerManagement (IxledorNOWServiceClient.PowerManagementState.Disabled);
		} else {
			MainForm.GetInstance ().SetPowerManagement (IxledorNOWServiceClient.PowerManagementState.Enabled);
		}
		RefreshSleepChecked ();
	}
	/// <summary>
	/// Disabled becomes Enabled; any other state becomes Disabled.
	/// </summary>
	private void ConstructSaveAdapterSetting_Click (object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		if (MainForm.GetInstance ().GetAdapterPowerManagement () == IxledorNOWServiceClient.AdapterPowerManagementState.Disabled)
			MainForm.GetInstance ().SetAdapterPowerManagement (IxledorNOWServiceClient.AdapterPowerManagementState.Enabled);
		else
			MainForm.GetInstance ().SetAdapterPowerManagement (IxledorNOWServiceClient.AdapterPowerManagementState.Disabled);
		RefreshAdapterPowerChecked ();
	}
	private void ConstructPreWifi_Click (object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		MainForm.GetInstance ().SetWidiAllowed(!MainForm.GetInstance().GetWidiAllowed());
		RefreshWifiDirectChecked ();
	}
	/// <summary>
	/// Like the other Refresh methods, it returns without changes while MainForm has no instance,
	/// so copies built before then keep their default unchecked state.
	/// </summary>
	public void RefreshUpnpChecked ()
	{
		if (null == MainForm.GetInstance ())
			return;
		if (MainForm.GetInstance ().GetUpnpServerEnabled ()) {
			foreach (ToolStripMenuItem tsmi in upnpServerToolMenus) tsmi.Checked = true;
		} else {
			foreach (ToolStripMenuItem tsmi in upnpServerToolMenus) tsmi.Checked = false;
		}
	}
	public void RefreshPauseChecked ()
	{
		if (null == MainForm.GetInstance ())
			return;
		if (MainForm.GetInstance ().GetPausePolicy () == IxledorNOWServiceClient.PausePolicy.Pause) {
			foreach (ToolStripMenuItem tsmi in pauseNetworkNotificationToolMenus) tsmi.Checked = true;
		} else {
			foreach (ToolStripMenuItem tsmi in pauseNetworkNotificationToolMenus) tsmi.Checked = false;
		}
	}
	public void RefreshSleepChecked ()
	{
		if (null == MainForm.GetInstance ())
			return;
		// The check is inverted against the setting: the item is checked when power management is
		// Disabled.
		if (MainForm.GetInstance ().GetPowerManagement () == IxledorNOWServiceClient.PowerManagementState.Disabled) {
			foreach (ToolStripMenuItem tsmi in saveSleepSettingToolMenus) tsmi.Checked = true;
		} else {
			foreach (ToolStripMenuItem tsmi in saveSleepSettingToolMenus) tsmi.Checked = false;
		}
	}
	public void RefreshAdapterPowerChecked ()
	{
		if (null == MainForm.GetInstance ())
			return;
		// Checked when adapter power management is Disabled.
		if (MainForm.GetInstance ().GetAdapterPowerManagement () == IxledorNOWServiceClient.AdapterPowerManagementState.Disabled) {
			foreach (ToolStripMenuItem tsmi in saveAdapterSettingToolMenus) tsmi.Checked = true;
		} else {
			foreach (ToolStripMenuItem tsmi in saveAdapterSettingToolMenus) tsmi.Checked = false;
		}
	}
	public void RefreshWifiDirectChecked ()
	{
		if (null == MainForm.GetInstance ())
			return;
           foreach (ToolStripMenuItem tsmi in wifidirectToolMenus) tsmi.Checked = MainForm.GetInstance().GetWidiAllowed();

	}
	/// <summary>
	/// Flips showPopups, updates every copy's check, then saves the options.
	/// </summary>
	private void ConstructPopups (object sender, EventArgs e)
	{
		UIOptionsStore.GetOptions ().showPopups = !UIOptionsStore.GetOptions ().showPopups;
		dockNotificationTextExec ();

		UIOptionsStore.SaveCurrentOptions ();
	}
	private void upgradeLink_Click (object sender, EventArgs e)
	{
		try {
			Ixledor.gopher.Lib.DoStore (null);
		} catch (Exception ex) {
			// A failure to open the store is reported with the UI_STORE_LAUNCH error text and
			// code, and the exception is passed to ErrorReporter.
			ErrorReporter.ShowErrorForException(new Ixledor.Errors(){ errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_UI_STORE_LAUNCH, errorCode = 3473956865 }, Ixledor.LibTongue.Properties.Resources.MainMenu_LaunchEmbeddedStore_Could_not_launch_store, DEBUG, ex, null);
		}
	}
	/// <summary>
	/// Flips showAdspace, refreshes the copies, saves, and then has MainForm apply the new setting.
	/// </summary>
	private void ConstuctAdspaceToggle(object sender, EventArgs e)
	{
		UIOptionsStore.GetOptions().showAdspace = !UIOptionsStore.GetOptions().showAdspace;
		buildNotificationTextExec ();

		UIOptionsStore.SaveCurrentOptions ();
		MainForm.GetInstance ().SetAdspaceAllowed ();
	}

	private void dockNotificationTextExec(){
		if (UIOptionsStore.GetOptions ().showPopups) {
			foreach (ToolStripMenuItem tsmi in dockNotificationToolMenus) tsmi.Checked = true;
		} else {
			foreach (ToolStripMenuItem tsmi in dockNotificationToolMenus) tsmi.Checked = false;
		}
	}
	/// <summary>
	/// Enabled follows feature 12 and Checked follows showAdspace for every copy, so a disabled
	/// item can still show as checked.
	/// </summary>
	private void buildNotificationTextExec ()
	{
		if (!IsProductFeatureEnabled (12)) {
			foreach (ToolStripMenuItem tsmi in buildNotificationToolMenus) {
				tsmi.Enabled = false;
			}
		} else {
			foreach (ToolStripMenuItem tsmi in buildNotificationToolMenus) {
				tsmi.Enabled = true;
			}
		}
		if (UIOptionsStore.GetOptions ().showAdspace) {
			foreach (ToolStripMenuItem tsmi in buildNotificationToolMenus) {
				tsmi.Checked = true;
			}
		} else {
			foreach (ToolStripMenuItem tsmi in buildNotificationToolMenus) {
				tsmi.Checked = false;
			}
		}
	}

	/// <summary>
	/// Failures are shown to the user through ErrorReporter rather than just logged.
	/// </summary>
	public void OnCheckForUpdates (object sender, EventArgs e)
	{
		try{
			Ixledor.gopher.Lib.DoUpdate (true, null);
		}
		catch(Exception e2) {
			ErrorReporter.ShowErrorForException(new Ixledor.Errors(){ errorText = Ixledor.LibTongue.Properties.Resources.MainMenu_UpdateCheck_Could_not_check_for_version_update_, errorCode = 3473977345 }, Ixledor.LibTongue.Properties.Resources.MainMenu_UpdateCheck_Browser_Error, DEBUG, e2, null);
		}
	}
	public void OnGenerateLogFile(object sender, EventArgs e){
		try {
			// Starts the command named by the NoHorse type's simple name; a failure is only
			// logged.
			Commands.Start (typeof(LibraryFunctions.NoHorse).Name, null, null);
		} 
		catch (Exception ex) {
			DEBUG.Error("NFUXKVEYHTAJCGZDICWZDZVERKNBVDWFOOP",ex);
		}
	}

	/// <summary>
	/// Shows the main window first if it is hidden, then lets MainForm decide whether to show the
	/// tutorial.
	/// </summary>
	public void OnShowTutorial (object sender, EventArgs e)
	{
		if (!MainForm.GetInstance ().Visible) {
			MainForm.GetInstance ().ShowMainWindow ();
		}
		MainForm.GetInstance ().ShowTutorialIfNeeded ();
	}
	public void OnOpenNetworkConnections (object sender, EventArgs e)
	{
		try {
			// The ThreadStart for NetworkConnectionsLauncher.Instance.Launch is stored in a static
			// field on first use and reused after that, but each click still starts a new thread.
			// This is a foreground thread, unlike the language thread.
			System.Threading.Thread t = new System.Threading.Thread (NetworkConnectionsLauncher.CachedThreadStart ?? (NetworkConnectionsLauncher.CachedThreadStart = new System.Threading.ThreadStart (NetworkConnectionsLauncher.Instance.Launch)));
			t.Name = "SpinalTap-" + t.ManagedThreadId;
			t.Start();
		}
		catch (Exception ex) {
			ErrorReporter.ShowErrorForException(new Ixledor.Errors(){ errorText = Ixledor.LibTongue.Properties.Resources.MainMenu_NetworkAdapters_Could_open_Network_Connections_, errorCode = 3473973251 },Ixledor.LibTongue.Properties.Resources.MainMenu_NetworkAdapters_Program_not_found, DEBUG, ex, null );
		}
	} 
	public void OnLoLaunch (object sender, EventArgs e)
	{
		Ixledor.gopher.Lib.DoLo (null);
	} 

	public void OnActivateLicense(object sender, EventArgs e){
		Ixledor.gopher.Lib.DoAct(null);
	}
	private void ConstructStartOptions_Set(object sender, EventArgs e){
		try {
			// The path is the install directory for BuildInfo.CacheFolder joined with the
			// installed service GUI location constant; a launch failure is only logged.
			Commands.Start (Directories.Install(BuildInfo.CacheFolder)+Ixledor.ServiceComms.IxledorConstants.InstalledServiceGuiLocation, null, null);
		} 
		catch (Exception ex) {
			DEBUG.Error("WSEFRHJUMINBHVCGJGASXHWYTCFJBFDZ",ex);
		}
	}

	public void OnShowAbout (object sender, EventArgs e)
	{
		AboutForm lo = new AboutForm ();
		lo.Show ();
	}
	public void OnSupportLink (object sender, EventArgs e)
	{
		try {
			// Builds the support URL from the scheme, the default domain, the support path
			// segments, the URL variables and the app-specific tracking query, then opens it;
			// failures are logged.
			Commands.LaunchUrl ( UrlDecoration.HttpPath + AppInfoProvider.GetInstance().defaultDomain + UrlDecoration.SupportPath + AppInfoProvider.GetInstance().supportPath + Ixledor.Library.UrlServices.UrlDecoration.GetUrlVariables(false) + TrackingQuery.AppSpecificUtm());
			return;
		} catch (Exception ex) {
			DEBUG.Error("ZOCOQOGDCOFSUUZBWEHKYMQAVKRWEIUOFZ",ex);
		}
	}

	/// <summary>
	/// Public so code outside the menus can sync every access-host copy with the real setting.
	/// </summary>
	public void SetAccessHostItemsChecked (bool val)
	{
		foreach(ToolStripMenuItem tsmi in accessHostIPToolMenus)
		{
			tsmi.Checked = val;
		}
	}
	private void ConstructEnableAccessIP_Click(object sender, EventArgs e)
	{
		if (null == MainForm.GetInstance ())
			return;
		// Flips IPv4 forwarding, then reads the value back so the checks show what MainForm
		// actually holds.
		if (MainForm.GetInstance ().GetIpv4ForwardEnabled ()) {
			MainForm.GetInstance ().SetIpv4ForwardEnabled (false);
		} else {
			MainForm.GetInstance ().SetIpv4ForwardEnabled (true);
		}

		SetAccessHostItemsChecked(MainForm.GetInstance ().GetIpv4ForwardEnabled ());
	}

	#endregion

	/// <summary>
	/// Enables or disables every NAT Options submenu copy; each rebuild sets them back to enabled.
	/// </summary>
	internal void SetNatItemsEnabled(bool enable){
		foreach(ToolStripMenuItem tsmi in NATToolMenus) {
			tsmi.Enabled = enable;
		}
	}

	/// <summary>
	/// Target of the BeginInvoke in RebuildMenus; it runs on the UI thread, where InvokeRequired is
	/// false, so the rebuild goes ahead there.
	/// </summary>
	private void RerunProgram(){
		RebuildMenus();
	}

	[Serializable]
	private sealed partial class NetworkConnectionsLauncher
	{
		/// <summary>
		/// Holds the Launch delegate after the first Network Connections click; it is shared by all
		/// later clicks.
		/// </summary>
		public static System.Threading.ThreadStart CachedThreadStart;
		public static readonly NetworkConnectionsLauncher Instance = new NetworkConnectionsLauncher ();

		public NetworkConnectionsLauncher ()
		{
		}
	}

	private sealed partial class LanguageSwitcher
	{
		/// <summary>
		/// Set by the object initializer in ConstuctLanguageItem_Click before the thread starts.
		/// </summary>
		public Tongue.UseableTongue tongue;
	}

	/// <summary>
	/// Matches RerunProgram's signature so RebuildMenus can pass it to BeginInvoke.
	/// </summary>
	private delegate void RebuildMenusInvoker();
}
