/*
 * Runs the tray-side UI process that shows the service's sharing state in the notification area.
 * Main prepares themes and visual styles, clears any leftover marker in the control cache folder,
 * and watches that folder so that a later matching file makes this process exit. It then hands the
 * command line to SingleInstanceApp, whose handleArguments turns a single URI-style argument into
 * actions. The TrayApplication constructor loads the license, builds the tray icon, menus and
 * MainForm, and reports startup. Status updates reach OnStatusChanged and ApplyStatus, which
 * choose the icon, tooltip and balloons; m_lastStatus, m_balloonOk and m_tipOK are shared with
 * ShowTrayHint and decide when a balloon may appear.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using log4net;
using Ixledor.ServiceComms;
using Ixledor.gopher;
using static Ixledor.NAT.Interfaces;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;
using Properties = Ixledor.LibTongue.Properties;

internal sealed partial class TrayApplication : IDisposable
{
    #region Variables
    /// <summary>
    /// Replaced by RebuildTrayIcon and set to null by DestroyTrayIcon, so every user of it checks
    /// for null first.
    /// </summary>
    private NotifyIcon m_trayIcon;
    /// <summary>
    /// Created only in RebuildTrayIcon as the owner of the rebuilt icon, and disposed in
    /// ReleaseResources; it stays null until a rebuild happens.
    /// </summary>
    private IContainer m_components;

    /// <summary>
    /// Status passed to the previous ApplyStatus call, compared with the new one so a balloon is
    /// shown only on a transition; it starts as the enum's default value.
    /// </summary>
    private IxledorNOWServiceClient.SharingStatus m_lastStatus;
    /// <summary>
    /// Set back to true by every non-running status and cleared the first time Running is seen with
    /// clients, so that case is handled once per run.
    /// </summary>
    private Boolean m_balloonOk = true;
    /// <summary>
    /// Allows the one-off "running in tray" hint in ShowTrayHint; any balloon shown from
    /// ApplyStatus or ShowTrayHint clears it for good.
    /// </summary>
    private Boolean m_tipOK;
    private ContextMenuStrip m_ixledorTrayIconContextMenu;
    /// <summary>
    /// Shared by the constructor and RebuildTrayIcon through SmartLock with a 5000 ms limit, so
    /// setup and rebuild are not run against the icon together.
    /// </summary>
    private readonly object m_trayLock = new object();
    /// <summary>
    /// Last click position recorded by TrayIconClicked, kept public for other code to read.
    /// </summary>
    public int MouseX;
    public int MouseY;
    /// <summary>
    /// Counts ApplyStatus calls; it stops at 13, so the value 12 that triggers the one-time icon
    /// rebuild is reached exactly once.
    /// </summary>
    private int m_firstTimeStatusChange = 0;
    /// <summary>
    /// Set by a tray click or a balloon click handled by OnBalloonClicked; once true, the timed
    /// rebuild in ApplyStatus is skipped.
    /// </summary>
    private bool m_trayClicked = false;
    /// <summary>
    /// Once set by the timed rebuild, every later tooltip built in ApplyStatus gets an extra
    /// suffix.
    /// </summary>
    private bool m_trayIconRebuilt = false;
    /// <summary>
    /// Loaded from an embedded resource when the object is created, assigned by SetupTrayIcon and
    /// disposed in ReleaseResources.
    /// </summary>
    private Icon OriginalIcon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
    #endregion

    /// <summary>
    /// Static so that SingleInstanceApp and the file watcher callback, which have no instance, can
    /// reach the window; the constructor replaces it.
    /// </summary>
    public static MainForm MainWindow = null;

    /// <summary>
    /// Points at the most recently constructed TrayApplication and is used by the static watcher
    /// callback to call ExitApplication.
    /// </summary>
    private static TrayApplication instance = null;
    /// <summary>
    /// Holding the watcher in a static field keeps it referenced, so it is not garbage-collected
    /// while the app runs.
    /// </summary>
    private static FileSystemWatcher singleInstanceWatcher;

    private static readonly ILog log = LogManager.GetLogger(typeof(TrayApplication));

    /// <returns>TrayApplication, or null if main constructor not called</returns>
    public static TrayApplication GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Construction order matters: the instance is published first, the tray icon and change
    /// handlers are set up before the license is applied, and the main window exists before
    /// SetupTrayIcon and the update check run.
    /// </summary>
    public TrayApplication()
    {
        instance = this;

        m_tipOK = true;

        UIOptionsStore.HasStoredOptions();
        log.Debug(StringLookup.cla(1249659338));

        // The icon gets its context menu here; click and balloon handlers are attached later by
        // SetupTrayIcon.
        intializeTrayIcon();
        log.Debug(StringLookup.cla(1249659319));

        // Registered before ApplyLicense so that any later license or cache change reruns
        // RefreshLicenseState.
        LicenseStore.AddChangedHandler(new LicenseStore.LicenseChangedHandler(OnLicenseChanged));
        PageCacheWatcher.AddCompletedHandler(new PageCacheWatcher.ActionHandler(OnCacheUpdated));

        string licenseKey = ApplyLicense();
        // With no stored license key and a catalog version code of 7 or 9, a message is reported
        // through CrashReporter.
        if (string.IsNullOrEmpty(licenseKey))
        {
            if (ProductCatalog.LoadFromResource().GetVersionCode() == 7 || ProductCatalog.LoadFromResource().GetVersionCode() == 9)
            {
                CrashReporter.ReportMessage(StringLookup.cla(1249673069));
            }
        }

        Lib.DoLC();
        RebuildMenus();

        // A window left from an earlier instance is hidden and disposed so that only one MainForm
        // is bound to the current object.
        if (MainWindow != null)
        {
            MainWindow.HideToTray();
            MainWindow.Dispose();
            MainWindow = null;
        }
        MainWindow = new MainForm(this);
        log.Debug(StringLookup.cla(1249659237));
        log.Debug(StringLookup.cla(1249659261));

        // Takes the same lock object and name as RebuildTrayIcon, with a 5000 ms limit.
        using (new Ixledor.Library.Threading.SmartLock(StringLookup.cla(1249659182), m_trayLock, 5000))
        {
            SetupTrayIcon();
        }
        log.Debug(StringLookup.cla(1249659157));

        Lib.DoUpdate(false,null);

        // A failing startup report is swallowed so it cannot abort construction.
        try
        {
            CrashReporter.ReportStartup();
        }
        catch (Exception)
        {
        }

        // The key is reported only when it is non-empty and the catalog's trial day count is not
        // 1.
        if (ProductCatalog.LoadFromResource().GetTrialDays() != 1 && !string.IsNullOrEmpty(licenseKey))
        {
            CrashReporter.ReportCompressed(licenseKey);
        }
        CrashReporter.ReportNamed(StringLookup.cla(1249659083));
    }

    /// <summary>
    /// Cache completion and license changes both end in RefreshLicenseState; the two string
    /// arguments of the license event are ignored.
    /// </summary>
    private void OnCacheUpdated()
    {
        RefreshLicenseState();
    }

    private void OnLicenseChanged(string first, string second)
    {
        RefreshLicenseState();
    }

    /// <summary>
    /// Reapplies the license and rebuilds the menus on the calling thread, then starts
    /// RunBackgroundRefresh on a background thread so the caller is not blocked and the thread does
    /// not keep the process alive at exit.
    /// </summary>
    private void RefreshLicenseState()
    {
        ApplyLicense();
        RebuildMenus();

        Thread worker = new Thread(new ThreadStart(RunBackgroundRefresh));
        worker.IsBackground = true;
        // The managed thread ID is appended to the name so separate refresh threads can be told
        // apart in logs.
        worker.Name = StringLookup.cla(1249659095) + worker.ManagedThreadId;
        worker.Start();
    }

    /// <summary>
    /// Reads owner and key, builds the catalog record from them, and sets the Phaser user to the
    /// stored license user, or to the system UUID when no license loads or its user is blank; it
    /// then refreshes the theme and the device hash and returns the key, which may be null or
    /// empty.
    /// </summary>
    private static string ApplyLicense()
    {
        string licenseOwner, licenseKey;
        LicenseStore.TryLoadLicenseFields(out licenseOwner, out licenseKey);
        ProductCatalog.LoadFromResource().BuildRecord(licenseKey, licenseOwner);

        string user, password;
        if (LicenseStore.TryLoadLicense(out user, out password) && !string.IsNullOrWhiteSpace(user))
        {
            Ixledor.LibPhaser.Phaser.Instance.SetUser(user);
        }
        else
        {
            Ixledor.LibPhaser.Phaser.Instance.SetUser(Ixledor.Library.SystemFunctions.FetchSystemUUID(true));
        }

        ThemeProvider.GetTheme();
        DeviceLimiter.RefreshHash();
        return licenseKey;
    }

    /// <summary>
    /// The menus are rebuilt before the main window reloads its layout, and the reload is skipped
    /// while no window exists.
    /// </summary>
    private void RebuildMenus()
    {
        MainMenuBuilder.GetInstance().RebuildMenus();
        if (MainWindow != null)
        {
            MainWindow.ReloadLayout();
        }
    }

    public void Dispose()
    {
        ReleaseResources(true);
    }

    /// <summary>
    /// The container and the original icon are disposed only when disposing is true; the tray icon
    /// is destroyed in either case.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        log.Info(StringLookup.cla(1249659058));
        if (disposing && (m_components != null)) m_components.Dispose();
        if (disposing && (OriginalIcon != null)) OriginalIcon.Dispose();

        DestroyTrayIcon();
    }

    /// <summary>
    /// Hides the icon before disposing it; the finally block disposes and clears it even when
    /// hiding throws, and a second call does nothing because the field is then null.
    /// </summary>
    private void DestroyTrayIcon()
    {
        log.Info(StringLookup.cla(1249659012));
        if (m_trayIcon != null)
        {   
            try
            {
                m_trayIcon.Visible = false;
            }
            catch(NullReferenceException)
            {
                //this seems to be a bug with the framework, as the MSDN documentation says not to worry about setting it to null
                //See http://msdn.microsoft.com/en-us/library/system.windows.forms.notifyicon.visible.aspx
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.cla(1249659034), ex);
            }
            finally
            {
                m_trayIcon.Dispose();
                m_trayIcon = null;
            }
        }
    }

    /// <summary>
    /// Builds the first NotifyIcon with the shared context menu; an error while setting its
    /// properties is logged rather than thrown, and the menu's name and size are still set
    /// afterwards.
    /// </summary>
    private void intializeTrayIcon()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TrayApplication));

        m_trayIcon = new NotifyIcon();
        m_ixledorTrayIconContextMenu = MainMenuBuilder.GetInstance().GetContextMenuStrip();

        try
        {
            m_trayIcon.ContextMenuStrip = this.m_ixledorTrayIconContextMenu;
            m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
            m_trayIcon.Text = ThemeProvider.GetTheme().NameShort + StringLookup.cla(1249659002);
            m_trayIcon.Visible = true;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249658972), ex);
        }

        this.m_ixledorTrayIconContextMenu.Name = StringLookup.cla(1249658881);
        this.m_ixledorTrayIconContextMenu.Size = new System.Drawing.Size(61, 4);
    }

    /// <summary>
    /// Windows Forms needs the main thread in a single-threaded apartment.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
        try
        {
            Thread.CurrentThread.Name = StringLookup.cla(1249658905) + Thread.CurrentThread.ManagedThreadId;
            // When this command returns 2, a message box is shown and Main returns before any
            // setup or logging.
            if (Ixledor.Library.Commands.ExecuteCommand(StringLookup.cla(1249662949), null, 0, false) == 2)
            {
                MessageBox.Show(StringLookup.cla(1249662928));
                Application.Exit();
                return;
            }

            log.Info(StringLookup.cla(1249662823) + AppInfoProvider.dhi().dhm() + StringLookup.cla(1249668954) + DateTime.Now.ToLongDateString());

            // The theme types are handed to ThemeFactory in this fixed order.
            Ixledor.Branding.ThemeFactory.SetDefaultThemeArray(new Type[]
            {
                typeof(IxledorTheme.HotspotTheme.MaxBetaTheme),
                typeof(IxledorTheme.HotspotTheme.ProBetaTheme),
                typeof(IxledorTheme.HotspotTheme.EvaluationBetaTheme),
                typeof(IxledorTheme.HotspotTheme.LitePlusBetaTheme),
                typeof(IxledorTheme.HotspotTheme.LiteBetaTheme),
                typeof(IxledorTheme.HotspotTheme.BetaTheme),
                typeof(IxledorTheme.HotspotTheme.MaxTheme),
                typeof(IxledorTheme.HotspotTheme.ProTheme),
                typeof(IxledorTheme.HotspotTheme.EvaluationTheme),
                typeof(IxledorTheme.HotspotTheme.LitePlusTheme),
                typeof(IxledorTheme.HotspotTheme.LiteTheme),
                typeof(IxledorTheme.HotspotTheme.Theme)
            });

            // Both calls must come before any window is created in the process.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // A marker left over from a previous run is removed first so it is not mistaken for a
            // new request; any error is ignored.
            try
            {
                File.Delete(Ixledor.Library.Directories.Control(BuildInfo.CacheFolder) + StringLookup.cla(1249647573));
            }
            catch (Exception)
            {
            }

            // The folder is created if needed and watched for files matching the filter; a match
            // runs SingleInstance_OnCreatedEvent, which exits this process. If setup fails, the
            // app runs without that exit path.
            try
            {
                if (!Directory.Exists(Ixledor.Library.Directories.Control(BuildInfo.CacheFolder)))
                {
                    Directory.CreateDirectory(Ixledor.Library.Directories.Control(BuildInfo.CacheFolder));
                }
                FileSystemWatcher watcher = singleInstanceWatcher = new FileSystemWatcher();
                watcher.Path = Ixledor.Library.Directories.Control(BuildInfo.CacheFolder);
                watcher.Filter = StringLookup.cla(1249662784);
                watcher.Created += new FileSystemEventHandler(SingleInstance_OnCreatedEvent);
                watcher.EnableRaisingEvents = true;
            }
            catch (Exception)
            {
            }

            SingleInstanceApp app = new SingleInstanceApp();
            app.Run(args);

            // Logged after Run returns, marking the end of the process.
            log.Info(StringLookup.cla(1249662802) + AppInfoProvider.dhi().dhm() + StringLookup.cla(1249668954) + DateTime.Now.ToLongDateString());
        }
        catch (Exception ex)
        {
            // Any exception escaping startup or Run is logged as fatal and Main returns.
            log.Fatal(StringLookup.cla(1249662760), ex);
        }
    }

    /// <summary>
    /// Each step has its own try block so one failure does not skip the rest: the tray icon goes
    /// first, then plugins, then polling is turned off, the service is stopped if asked, and
    /// options are saved last.
    /// </summary>
    private void CleanupBeforeExit(bool stopService)
    {
        try
        {
            DestroyTrayIcon();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662783), ex);
        }

        try
        {
            PluginHost.GetInstance().UnloadPlugins();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662783), ex);
        }

        MainForm.PollingEnabled = false;

        try
        {
            if (stopService)
            {
                MainForm.StopService();
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662783), ex);
        }

        try
        {
            UIOptionsStore.SaveCurrentOptions();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662783), ex);
        }
    }

    /// <summary>
    /// Clean up and quit the application
    /// </summary>
    /// <param name="stopService">true to stop the service before quitting</param>
    public void ExitApplication(bool stopService)
    {
        // Cleanup runs before Application.Exit, which closes the forms and ends the message loop.
        log.Debug(StringLookup.cla(1249662750) + stopService.ToString());
        CleanupBeforeExit(stopService);
        log.Debug(StringLookup.cla(1249662715));
        Application.Exit();
    }

    /// <summary>
    /// Marks the tray as clicked so the timed rebuild is skipped, then toggles the service through
    /// the menu builder; only rebuilt icons use this handler, while SetupTrayIcon wires
    /// OnToggleService directly without setting the flag.
    /// </summary>
    public void OnBalloonClicked(object s, EventArgs e)
    {
        try
        {
            m_trayClicked = true;
            MainMenuBuilder.GetInstance().OnToggleService(s, e);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662684), ex);
        }
    }

    /// <summary>
    /// Swaps the NotifyIcon for a new one owned by a fresh Container, keeping the current image and
    /// reattaching the menu, click handlers and OnBalloonClicked; the tooltip text is left for
    /// ApplyStatus to set.
    /// </summary>
    private void RebuildTrayIcon()
    {
        using (new Ixledor.Library.Threading.SmartLock(StringLookup.cla(1249659182), m_trayLock, 5000))
        {
            log.Debug(StringLookup.cla(1249662600));
            m_components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TrayApplication));

            // The image is taken before DestroyTrayIcon clears m_trayIcon, falling back to the
            // embedded resource icon when none is found.
            Icon currentIcon = null;
            if (m_trayIcon != null)
            {
                currentIcon = m_trayIcon.Icon;
            }
            if (currentIcon == null)
            {
                currentIcon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
            }

            DestroyTrayIcon();

            m_trayIcon = new NotifyIcon(m_components);
            m_trayIcon.ContextMenuStrip = m_ixledorTrayIconContextMenu;
            m_trayIcon.Icon = currentIcon;
            AttachClickHandler();
            m_trayIcon.Visible = true;
            m_trayIcon.BalloonTipClicked += new EventHandler(this.OnBalloonClicked);
        }
    }

    /// <summary>
    /// Called once from the constructor under the lock; it returns early with a log line when there
    /// is no icon, otherwise applies the original image and tooltip, shows the icon and wires
    /// balloon and click handlers.
    /// </summary>
    private void SetupTrayIcon()
    {
        if (m_trayIcon == null)
        {
            log.Debug(StringLookup.cla(1249662575));
            return;
        }

        m_trayIcon.Icon = OriginalIcon;
        m_trayIcon.Text = ThemeProvider.GetTheme().NameShort + StringLookup.cla(1249662541);
        m_trayIcon.Visible = true;
        m_trayIcon.BalloonTipClicked += new EventHandler(MainMenuBuilder.GetInstance().OnToggleService);
        AttachClickHandler();
    }

    /// <summary>
    /// Both Click and MouseClick are wired to TrayIconClicked, so the handler may run more than
    /// once for a single click; it acts only when it receives MouseEventArgs.
    /// </summary>
    private void AttachClickHandler()
    {
        m_trayIcon.Click += new EventHandler(TrayIconClicked);
        m_trayIcon.MouseClick += new MouseEventHandler(TrayIconClicked);
    }

    /// <summary>
    /// Gets called when the service state has been changed by some service or control.
    /// </summary>
    /// <param name="currentState">The new sharing state</param>
    /// <param name="settings">The current hotspot settings</param>
    /// <param name="showWifiError">true if a Wi-Fi problem should be indicated</param>
    /// <param name="clients">Number of connected clients</param>
    public void OnStatusChanged(IxledorNOWServiceClient.SharingStatus currentState, IxledorNOWServiceClient.HotspotSettings settings,
        bool showWifiError, int clients)
    {
        try
        {
            // Wrapped so that an exception while applying a status is logged and not passed back
            // to the caller.
            ApplyStatus(currentState, settings, showWifiError, clients);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249662505), ex);
        }
    }

    /// <summary>
    /// Picks the icon and tooltip from the new state, raises balloons on state changes when popups
    /// are enabled, and records the state for the next call; calls 1 to 11 only count, call 12
    /// rebuilds the icon unless it was clicked, and from call 13 the counter stays put.
    /// </summary>
    public void ApplyStatus(IxledorNOWServiceClient.SharingStatus currentState, IxledorNOWServiceClient.HotspotSettings settings,
        bool showWifiError, int clients)
    {
        string text = string.Empty;
        string suffix = string.Empty;

        if (m_firstTimeStatusChange <= 12)
        {
            m_firstTimeStatusChange++;
            if (m_firstTimeStatusChange == 12 && !this.m_trayClicked)
            {
                m_trayIconRebuilt = true;
                this.RebuildTrayIcon();
            }
        }

        if (m_trayIconRebuilt)
        {
            suffix = StringLookup.cla(1249662471);
        }

        // Each non-running state resets the default icon, formats its own resource text with the
        // theme's short name plus suffix, and allows the balloon again; a state not listed leaves
        // the icon and tooltip as they are and text empty.
        switch (currentState)
        {
            case IxledorNOWServiceClient.SharingStatus.PausedTop:
                text = Properties.Resources.NewUI_Status_PausedTop;
                if (m_trayIcon != null)
                {
                    m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
                    SetTrayToolTipText(m_trayIcon, String.Format(Properties.Resources.NewUI_Status_PausedTop, ThemeProvider.GetTheme().NameShort) + suffix);
                }
                m_balloonOk = true;
                break;
            case IxledorNOWServiceClient.SharingStatus.Disabled:
                text = Properties.Resources.NewUI_Status_Disabled;
                if (m_trayIcon != null)
                {
                    m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
                    SetTrayToolTipText(m_trayIcon, String.Format(Properties.Resources.NewUI_Status_Disabled, ThemeProvider.GetTheme().NameShort) + suffix);
                }
                m_balloonOk = true;
                break;
            case IxledorNOWServiceClient.SharingStatus.Stopping:
                text = Properties.Resources.NewUI_Status_Stopping;
                if (m_trayIcon != null)
                {
                    m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
                    SetTrayToolTipText(m_trayIcon, String.Format(Properties.Resources.NewUI_Status_Stopping, ThemeProvider.GetTheme().NameShort) + suffix);
                }
                m_balloonOk = true;
                break;
            case IxledorNOWServiceClient.SharingStatus.Starting:
                text = Properties.Resources.NewUI_Status_Starting;
                if (m_trayIcon != null)
                {
                    m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
                    SetTrayToolTipText(m_trayIcon, String.Format(Properties.Resources.NewUI_Status_Starting, ThemeProvider.GetTheme().NameShort) + suffix);
                }
                m_balloonOk = true;
                break;
            case IxledorNOWServiceClient.SharingStatus.Restarting:
                text = Properties.Resources.NewUI_Status_Restarting;
                if (m_trayIcon != null)
                {
                    m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249659363)));
                    SetTrayToolTipText(m_trayIcon, String.Format(Properties.Resources.NewUI_Status_Restarting, ThemeProvider.GetTheme().NameShort) + suffix);
                }
                m_balloonOk = true;
                break;
            // The Running tooltip comes from GetSysTrayToolTip, which is kept within the tooltip
            // length limit.
            case IxledorNOWServiceClient.SharingStatus.Running:
                text = Ixledor.LibTongue.Properties.Resources.SysTray_Bubble_Started;
                string message = this.GetSysTrayToolTip() + suffix;
                if (m_trayIcon != null)
                {
                    // The icon is picked by two inputs: Wi-Fi error or not, and clients above zero
                    // or exactly zero; a negative count matches no branch and keeps the previous
                    // icon.
                    if (showWifiError && clients > 0)
                    {
                        m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249662476)));
                    }
                    else if (showWifiError && clients == 0)
                    {
                        m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249662407)));
                    }
                    else if (!showWifiError && clients > 0)
                    {
                        m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249662397)));
                    }
                    else if (!showWifiError && clients == 0)
                    {
                        m_trayIcon.Icon = new Icon(typeof(TrayApplication).Assembly.GetManifestResourceStream(StringLookup.cla(1249662331)));
                    }
                    this.SetTrayToolTipText(m_trayIcon, message);
                }

                if (MainWindow != null)
                {
                    // The main window gets the same text as the tray tooltip.
                    MainWindow.SetStatusTooltip(message);
                }
                break;
        }

        // update the main window, if its valid
        if (MainWindow != null && currentState != IxledorNOWServiceClient.SharingStatus.Running)
        {
            // For every other state the window copies whatever text the tray icon now reports.
            MainWindow.SetStatusTooltip(m_trayIcon.Text);
        }

        // With Running and clients, no balloon is shown; the first such update clears both flags,
        // which also blocks the later tray hint. Any other state shows a balloon only on a change,
        // e.g. Starting then Running with 0 clients shows the uptime balloon, Running with 3
        // clients shows none, and a later Stopping shows one again.
        if (m_trayIcon != null && UIOptionsStore.GetOptions().showPopups)
        {
            if (currentState == IxledorNOWServiceClient.SharingStatus.Running && clients > 0)
            {
                if (m_balloonOk)
                {
                    m_balloonOk = false;
                    m_tipOK = false;
                }
            }                
            else if (currentState != m_lastStatus)
            {
                if (currentState == IxledorNOWServiceClient.SharingStatus.Running)
                {
                    // Built unfiltered, so the balloon gets the base text plus the sharing text
                    // and no length cap.
                    ShowBalloon(1000, text, GetBubbleToolTip(false) + suffix, ToolTipIcon.Info);
                }
                else
                {
                    ShowBalloon(1000, text, string.Format(Properties.Resources.SysTray_Bubble_ClickToOpen, ThemeProvider.GetTheme().NameShort), ToolTipIcon.Info);
                }
                m_tipOK = false;
            }
        }
        //save the new state
        this.m_lastStatus = currentState;
    }

    /// <summary>
    /// Shows the "running in tray" balloon at most once, only while the main window is hidden,
    /// m_tipOK is still set and no balloon title has been set on the icon.
    /// </summary>
    public void ShowTrayHint()
    {
        if (MainWindow == null || m_trayIcon == null)
        {
            return;
        }

        if (this.m_tipOK && !MainWindow.Visible)
        {
            String headListTt = m_trayIcon.BalloonTipTitle;
            if (headListTt == null || headListTt.Equals(String.Empty))
            {
                ShowBalloon(1000, String.Format(Properties.Resources.SysTray_Bubble_RunningInTray, ThemeProvider.GetTheme().NameShort), Properties.Resources.SysTray_Bubble_ClickToStart, ToolTipIcon.Info);
                m_tipOK = false;                
            }
        }
    }

    /// <summary>
    /// Tooltip form of the text, with pieces dropped to keep it short.
    /// </summary>
    private string GetSysTrayToolTip()
    {
        return GetBubbleToolTip(true);
    }
    
    /// <summary>
    /// Returns only the running text when there is no connection info; otherwise it builds uptime,
    /// client count and sharing pieces. With filterThird it joins them with a delimiter and drops
    /// pieces to stay within 127 characters; without it, only the base and sharing text are joined,
    /// with no delimiter.
    /// </summary>
    private string GetBubbleToolTip(bool filterThird)
    {
        if (MainWindow.GetConnectionInfo() == null)
        {
            return String.Format(Properties.Resources.SysTray_Bubble_Running, ThemeProvider.GetTheme().NameShort);
        }
                                
        string baseText = String.Format(Properties.Resources.SysTray_Bubble_Running, ThemeProvider.GetTheme().NameShort);
        string sharingInterface = string.Empty;
        string clients = string.Empty;
        string upTimeText = string.Empty;
        string upTime;
        string delim = StringLookup.cla(1249657090);

        TimeSpan done = new TimeSpan(MainWindow.GetConnectionInfo().upTime);

        // 0.3 minutes is 18 seconds, so this report runs only if a tooltip is built during that
        // span, and may run more than once if several are built.
        if (done.TotalMinutes > 20 && done.TotalMinutes < 20.3 && ProductCatalog.LoadFromResource().GetTrialDays() != 1 && !LicenseManager2.validationPassed)
        {
            CrashReporter.ReportMessage(StringLookup.cla(1249673069));
        }

        // When the uptime is at least a day, the days are turned into hours: 1 day 5 hours gives
        // 29, which uses the first format, while 5 days gives 120, which uses the second.
        if (done.Days > 0)
        {
            int hrs = (done.Days*24) + done.Hours;
            if (hrs < 100)
            {
                upTime = string.Format(StringLookup.cla(1249662260), hrs, done.Minutes, done.Seconds);
            }
            else
            {
                upTime = string.Format(StringLookup.cla(1249662230), hrs, done.Minutes, done.Seconds);
            }
        }
        else if (done.Hours < 10)
        {
            if (done.Hours == 0)
            {
                if (done.Minutes < 10)
                {
                    if (done.Minutes == 0)
                    {
                        if (done.Seconds < 10)
                        {
                            upTime = string.Format(StringLookup.cla(1249662192), done.Seconds);
                        }
                        else
                        {
                            upTime = string.Format(StringLookup.cla(1249662146), done.Seconds);
                        }
                    }
                    else
                    {
                        upTime = string.Format(StringLookup.cla(1249662156), done.Minutes, done.Seconds);
                    }
                }
                else
                {
                    upTime = string.Format(StringLookup.cla(1249662118), done.Minutes, done.Seconds);
                }
            }
            else
            {
                upTime = string.Format(StringLookup.cla(1249662136), done.Hours, done.Minutes, done.Seconds);
            }
        }
        else
        {
            upTime = string.Format(StringLookup.cla(1249662260), done.Hours, done.Minutes, done.Seconds);
        }
        upTimeText = String.Format(Properties.Resources.SysTray_Bubble_Uptime, upTime);

        int clientCount = MainWindow.GetClientCount();
        // PluralFormatProvider lets the format string pick wording by client count.
        clients = string.Format(new Ixledor.LibTongue.PluralFormatProvider(), StringLookup.cla(1249662106), clientCount);

        // A sharing line is built only when the upstream interface has a name: a repeated network
        // takes priority, otherwise the bridged flag picks bridging or sharing text, and with no
        // client state the line stays empty.
        if (MainWindow.GetConnectionInfo().upstreamInterface != null && ((InterfaceData)MainWindow.GetConnectionInfo().upstreamInterface).Name != null)
        {
            string tmps = ((InterfaceData)MainWindow.GetConnectionInfo().upstreamInterface).Name;
            if (!string.IsNullOrWhiteSpace(MainWindow.GetConnectionInfo().repeatedNetwork))
            {
                sharingInterface = String.Format(Properties.Resources.SysTray_Bubble_Repeating, MainWindow.GetConnectionInfo().repeatedNetwork);
            }
            else if (MainForm.GetInstance() != null && MainForm.GetInstance().ClientState != null && MainForm.GetInstance().ClientState.data != null)
            {
                if (MainForm.GetInstance().ClientState.data.bridged == false)
                {
                    sharingInterface = String.Format(Properties.Resources.SysTray_Bubble_Sharing, tmps);
                }
                else
                {
                    sharingInterface = String.Format(Properties.Resources.SysTray_Bubble_Bridging, tmps);
                }
            }
        }
        if (filterThird)
        {
            // The added 3, 2 and 1 count the delimiters between pieces. For example, lengths of 40
            // base, 50 sharing, 12 clients and 30 uptime give 135, which is too long, while
            // 40+12+30+2 = 84 fits, so the sharing text is dropped.
            if (baseText.Length + sharingInterface.Length + clients.Length + upTimeText.Length + 3 <= 127)
            {
                return baseText + delim + sharingInterface + delim + clients + delim + upTimeText;
            }
            else if (baseText.Length + clients.Length + upTimeText.Length + 2 <= 127)
            {
                return baseText + delim + clients + delim + upTimeText;
            }
            else if (baseText.Length + clients.Length + 1 <= 127)
            {
                return baseText + delim + clients;
            }
            else
            {
                return baseText;
            }
        }
        return baseText + sharingInterface;
    }

    /// <summary>
    /// Cuts text of 128 characters or more to 124 plus an appended marker, e.g. 130 characters
    /// become 124 plus the marker. It then writes the text into a non-public NotifyIcon field,
    /// bypassing the public Text setter, which rejects text of 64 characters or more. If a
    /// non-public flag reads true, it calls a non-public method with true.
    /// </summary>
    private void SetTrayToolTipText(NotifyIcon n, string txt)
    {
        if (txt.Length >= 128)
        {
            txt = txt.Substring(0, 124) + StringLookup.cla(1249651790);
        }

        Type t = typeof(System.Windows.Forms.NotifyIcon);
        BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        t.GetField(StringLookup.cla(1249662073), hidden).SetValue(n, txt);
        if ((bool)t.GetField(StringLookup.cla(1249662020), hidden).GetValue(n))
            t.GetMethod(StringLookup.cla(1249662032), hidden).Invoke(n, new object[] { true });
    }

    /// <summary>
    /// Opens the main window when the tray icon is clicked with the left button.
    /// </summary>
    private void TrayIconClicked(object s, EventArgs e)
    {
        try
        {
            // Set before anything that can throw, so even a failed click still stops the timed
            // rebuild.
            this.m_trayClicked = true;
            MouseEventArgs ma = e as MouseEventArgs;
            if (ma != null)
            {
                this.MouseX = ma.X;
                this.MouseY = ma.Y;

                // Only a left click opens the main window; other buttons just record the position.
                if (ma.Button == MouseButtons.Left)
                {
                    MainWindow.RequestShowMainWindow();
                }
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.cla(1249661985), ex);
        }
    }

    /// <summary>
    /// Runs on a watcher thread when a matching file appears. It deletes the marker with at most
    /// three attempts 500 ms apart: failures one and two sleep, and the third breaks out, for at
    /// most one second of waiting. It then exits without stopping the service; any error, such as
    /// no main window, is swallowed.
    /// </summary>
    public static void SingleInstance_OnCreatedEvent(object source, FileSystemEventArgs e)
    {
        log.Debug(StringLookup.cla(1249661967));
        try
        {
            int failCount = 0;

            while (true)
            {
                try
                {
                    File.Delete(Ixledor.Library.Directories.Control(BuildInfo.CacheFolder) + StringLookup.cla(1249647573));
                    break;
                }
                catch (Exception)
                {
                    failCount++;
                    if (failCount > 2)
                    {
                        break;
                    }
                    Thread.Sleep(500);
                }
            }
            // The service is left running, so only the tray process quits. The tray icon belongs
            // to the UI thread (Mono's waits for it there), so the exit runs on that thread.
            MainWindow.Invoke(new VoidAction(() => instance.ExitApplication(false)));
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Changes only top-level menu items; separators and other item types keep their direction, and
    /// submenus are not visited.
    /// </summary>
    public void SetMenuDropDownDirection(ToolStripDropDownDirection newType)
    {
        foreach (ToolStripItem t in m_ixledorTrayIconContextMenu.Items)
        {
            if (t is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)t).DropDownDirection = newType;
            }
        }
    }

    /// <summary>
    /// This is the same strip attached to the tray icon, so changes made through it show in the
    /// tray menu.
    /// </summary>
    internal ContextMenuStrip GetContextMenu()
    {
        return this.m_ixledorTrayIconContextMenu;
    }

    /// <summary>
    /// Does nothing when popups are disabled. On Windows 10 or later it tries a toast with
    /// OnToastActivated as the callback; if the toast is not shown, or on an older system, it falls
    /// back to a NotifyIcon balloon, and an error there is logged.
    /// </summary>
    internal void ShowBalloon(int newTimeoutMs, string newTitle, string newMessage, ToolTipIcon newIcon)
    {
        if (UIOptionsStore.GetOptions().showPopups)
        {
            //use the native windows 10 notifcations if we are on win 10
            if (Ixledor.Library.OS.IsAtLeastWin10())
            {
                if (Ixledor.Library.Notifications.ShowToast(newTitle, newMessage, StringLookup.cla(1249661928), Ixledor.Library.Directories.Install(AppInfoProvider.dhi().dhh()) + StringLookup.cla(1249661891), new Ixledor.Library.Notifications.ToastActivated(OnToastActivated)))
                {
                    //handled by the OS if we get here
                    return;
                }
            }

            // else we need to show it ourselves
            try
            {
                // display the tooltip message now
                if (m_trayIcon != null)
                {
                    m_trayIcon.ShowBalloonTip(newTimeoutMs, newTitle, newMessage, newIcon);
                }
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.cla(1249661915), ex);
            }
        }
    }

    private sealed partial class SingleInstanceApp : Ixledor.UiElements.SingleInstanceApplicationBase<TrayApplication>
    {
        /// <summary>
        /// Passes two strings and null to SingleInstanceApplicationBase, whose TrayApplication type
        /// parameter matches the ExitApplication calls on clientObject below.
        /// </summary>
        public SingleInstanceApp()
            : base(StringLookup.cla(1249659965), StringLookup.cla(1249659886), null)
        {
        }

        /// <summary>
        /// Only a lone argument with the expected prefix is parsed, as a URI whose host picks one
        /// action. The actions then run in a fixed order: show, target, hide messages, status, open
        /// window, marker, stop and quit, quit. Any path that does not quit ends in
        /// CreateClientObject, including when there are no arguments.
        /// </summary>
        protected override void handleArguments(string[] args)
        {
            string target = string.Empty;
            bool showMain = false;
            bool showStatus = false;
            bool quit = false;
            bool stopAndQuit = false;
            bool openWindow = false;
            bool writeMarker = false;
            bool hide3GMessage = false;
            bool hideSpeedifyMessage = false;

            if (args != null && args.Length == 1 && args[0].StartsWith(StringLookup.cla(1249659847)))
            {
                try
                {
                    // A malformed argument throws here, before any flag is set, so it is logged
                    // and treated as no command.
                    Uri uri = new Uri(args[0]);
                    NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
                    if (uri.Host.Equals(StringLookup.cla(1249659867)))
                    {
                        // Only this host reads a query value; a matching value also writes the
                        // marker file further down.
                        string value = query.Get(StringLookup.cla(1249659814));
                        if (StringLookup.cla(1249652736).Equals(value))
                        {
                            writeMarker = true;
                        }
                        showMain = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659821)))
                    {
                        showStatus = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659832)))
                    {
                        openWindow = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659787)))
                    {
                        showMain = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659800)))
                    {
                        quit = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659751)))
                    {
                        stopAndQuit = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659765)))
                    {
                        // Uri.Segments keeps the leading slash as its first entry, so a path of
                        // "/page" yields "page"; a trailing slash stays on the segment.
                        string[] segments = uri.Segments;
                        if (segments.Length > 1)
                        {
                            target = segments[1];
                        }
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659715)))
                    {
                        hide3GMessage = true;
                    }
                    else if (uri.Host.Equals(StringLookup.cla(1249659737)))
                    {
                        hideSpeedifyMessage = true;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659701), ex);
                }
            }

            // Window work is queued with BeginInvoke onto the window's thread, and only once its
            // handle exists and it is not disposed; otherwise the request is dropped silently.
            if (showMain)
            {
                base.CreateClientObject();
                MainForm window = TrayApplication.MainWindow;
                if (window != null && window.IsHandleCreated && !window.IsDisposed)
                {
                    try
                    {
                        window.BeginInvoke(new dummyDelegate(() => ShowMainWindow(window)));
                    }
                    catch (Exception ex)
                    {
                        log.Error(StringLookup.cla(1249659668), ex);
                    }
                }
            }

            if (!string.IsNullOrEmpty(target))
            {
                base.CreateClientObject();
                MainForm window = TrayApplication.MainWindow;
                if (window != null && window.IsHandleCreated && !window.IsDisposed)
                {
                    try
                    {
                        window.BeginInvoke(new dummyDelegate(() => OpenTarget(window, target)));
                    }
                    catch (Exception ex)
                    {
                        log.Error(StringLookup.cla(1249659632), ex);
                    }
                }
            }

            // The option is saved at once; with no clientObject, quit is set so a process started
            // just for this ends.
            if (hide3GMessage)
            {
                UIOptionsStore.GetOptions().show3GMessage = false;
                UIOptionsStore.SaveCurrentOptions();
                if (clientObject == null)
                {
                    quit = true;
                }
            }

            if (hideSpeedifyMessage)
            {
                UIOptionsStore.GetOptions().showSpeedifyMessage = false;
                UIOptionsStore.SaveCurrentOptions();
                if (clientObject == null)
                {
                    quit = true;
                }
            }

            // The status window is shown only if clientObject already exists; otherwise the
            // process quits, and CreateClientObject is not called here.
            if (showStatus)
            {
                try
                {
                    if (clientObject != null)
                    {
                        MainForm window = TrayApplication.MainWindow;
                        if (window != null && window.IsHandleCreated && !window.IsDisposed)
                        {
                            try
                            {
                                window.BeginInvoke(new dummyDelegate(() => ShowStatusWindow(window)));
                            }
                            catch (Exception ex)
                            {
                                log.Error(StringLookup.cla(1249659600), ex);
                            }
                        }
                    }
                    else
                    {
                        quit = true;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659564), ex);
                }
            }

            if (openWindow)
            {
                try
                {
                    base.CreateClientObject();
                    MainForm window = TrayApplication.MainWindow;
                    if (window != null && window.IsHandleCreated && !window.IsDisposed)
                    {
                        try
                        {
                            window.BeginInvoke(new dummyDelegate(() => OpenMainWindow(window)));
                        }
                        catch (Exception ex)
                        {
                            log.Error(StringLookup.cla(1249659525), ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659502), ex);
                }
            }

            // The marker receives the AppInfoProvider value and its access is set; the two Lib
            // calls after it run even if writing the file failed.
            if (writeMarker)
            {
                try
                {
                    string markerPath = Ixledor.Library.Directories.Cache(AppInfoProvider.dhi().dhh()) + StringLookup.cla(1249673081);
                    Ixledor.Library.FileFunctions.WriteAllText(markerPath, AppInfoProvider.dhi().dhm());
                    Ixledor.Library.FileFunctions.SetAccessAll(markerPath, false);
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659467), ex);
                }
                Ixledor.gopher.Lib.DoLi(string.Empty, string.Empty);
                Ixledor.gopher.Lib.DoLL(string.Empty, string.Empty);
            }

            // Stops the service and exits when clientObject exists; with no clientObject nothing
            // happens here, and because quit is false, the final CreateClientObject still runs.
            if (stopAndQuit)
            {
                try
                {
                    if (clientObject != null)
                    {
                        clientObject.ExitApplication(true);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659429), ex);
                }
            }

            // Exits without stopping the service; with no clientObject, Environment.Exit(0) ends
            // the process at once, without CleanupBeforeExit.
            if (quit)
            {
                try
                {
                    if (clientObject != null)
                    {
                        clientObject.ExitApplication(false);
                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249659394), ex);
                }
            }
            else
            {
                base.CreateClientObject();
            }
        }
    }

    /// <summary>
    /// Delegate used by the watcher callback to marshal ExitApplication onto the main window's
    /// thread.
    /// </summary>
    private delegate void VoidAction();

    /// <summary>
    /// Carries the same four values as OnStatusChanged plus one more int.
    /// </summary>
    public delegate void SharingStatusChanged(IxledorNOWServiceClient.SharingStatus status, IxledorNOWServiceClient.HotspotSettings settings, bool showWifiError, int clients, int extra);
}
