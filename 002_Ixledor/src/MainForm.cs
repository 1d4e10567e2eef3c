/*
 * Runs the main window of a tray app that shows and changes a background sharing service reached
 * through a WCF client. The constructor builds the controls and theme, then starts a one-off
 * service connection, a status loop that polls every five seconds, and a filter-driver check on
 * their own threads. Each service call opens a fresh client and closes it through CloseClient;
 * results are cached in private fields and reach the controls through Invoke or BeginInvoke.
 * SetSharingStatus passes through SetIxledorStatus, which turns the sharing status,
 * serviceConnected and the static busy flag into a ServiceState that drives the status panel. News
 * items come from a download or a cache file and are written back to that cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using NdisApiWrapper;

using Ixledor;
using Ixledor.Library;
using Ixledor.Library.Network;
using Ixledor.Library.Threading;
using Ixledor.LibTongue;
using Ixledor.LibTongue.Properties;
using Ixledor.Plugin;
using Ixledor.Plugin.UI;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using Ixledor.UiElements.EmojiControls;
using Ixledor.ui;

using log4net;
using TransparentPanel = TransparentControl;
using IxledorMenuDisplay = MenuItemRenderer;

[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
internal sealed partial class MainForm : IxledorForm
{
    /// <summary>
    /// Win32 ShowWindow command that restores a minimized or maximized window to its normal size
    /// and position; ShowAndActivate and ShowMainWindow pass it after Show so a minimized window
    /// comes back into view.
    /// </summary>
    private const uint SW_RESTORE = 9;

    /// <summary>
    /// Chooses the path Reload_Webpage takes: while true it navigates the browser on a new thread,
    /// otherwise it falls back to showLoadingBanner, which sets this back to true.
    /// </summary>
    private bool showNow = true;
    /// <summary>
    /// Address that showLoading hands to newsBrowser.Navigate.
    /// </summary>
    private Uri targetUrl;

    /// <summary>
    /// Stamped by ShowMainWindow each time the window is brought up.
    /// </summary>
    public DateTime LastShown = DateTime.Now;
    /// <summary>
    /// Starts at MinValue so the first status-loop pass sees far more than 48 hours elapsed and
    /// fetches news. FetchNews stamps it when the download thread starts, not when the download
    /// succeeds, so a failed download still waits the full 48 hours before the loop retries.
    /// </summary>
    public DateTime LastNewsFetch = DateTime.MinValue;
    /// <summary>
    /// Starts at MinValue so the first upgrade notice in RunStatusLoop is not held back by the
    /// five-minute gap; SendUpgradeNag restamps it before each send.
    /// </summary>
    private DateTime lastUpgradeNag = DateTime.MinValue;
    /// <summary>
    /// Held by RunStatusLoop for the service part of each pass, through SmartLock with a 5000 ms
    /// timeout.
    /// </summary>
    private object statusLoopLock = new object();
    /// <summary>
    /// Set by OnNetworkEvent, by the ServiceDown or Initializing branch of the loop and after a
    /// reconnect; the next loop pass then runs IxledorUpdateOptions and clears it. It is written
    /// from the event thread and the loop thread without a lock.
    /// </summary>
    private bool refreshNeeded;
    /// <summary>
    /// Marks a configuration change whose outcome still has to be reported. The status loop reads
    /// the service's last result when the status settles on On, Stopped or Paused while the busy
    /// flag is set, shows an error or sends a notice, then clears this so the popup appears once.
    /// </summary>
    public bool ConfigPending;

    private TutorialOverlayForm tutorialOverlay;
    /// <summary>
    /// Two-row table placed in securityBox.Panel2 by the constructor: clientListMenu sits in row 0
    /// and privacyStatus in row 1.
    /// </summary>
    private ListPanel clientList;
    private ClientMenuStrip clientListMenu;
    private PrivacyStatusControl privacyStatus;
    /// <summary>
    /// True after a GetStatus call in the status loop returns, false after any exception there.
    /// SetIxledorStatus reads it first: while false the state becomes Initializing or ServiceDown
    /// no matter what sharing status is passed.
    /// </summary>
    private bool serviceConnected;

    /// <summary>
    /// Static busy flag shared by the UI, the status loop and ConnectToService; read and written
    /// only through GetBusyFlag and SetBusyFlag, which take OperationLock.
    /// </summary>
    public static bool OperationBusy;
    public static object OperationLock = new object();
    /// <summary>
    /// RunStatusLoop keeps polling while this is true and checks it once per pass, so setting it
    /// false stops the loop after the current pass and its five-second sleep.
    /// </summary>
    public static bool PollingEnabled = false;

    private TrayApplication trayApp;
    /// <summary>
    /// Supplies the two panels of client boxes: GetReDraw holds connected clients inside
    /// connectedBox and GetReDrawRedundant holds disconnected ones inside disconnectedBox. Its
    /// getObjectCount feeds the status text and the tray notification.
    /// </summary>
    private ReDraw reDrawP;
    /// <summary>
    /// Cached by setTheme; ApplyServiceStateChange reads NameShort from it for the paused tooltip.
    /// </summary>
    private IxledorTheme.HotspotTheme.Theme theme;

    /// <summary>
    /// Set at the very start of the constructor so GetInstance and RefreshInstance reach this form
    /// even for calls made while it is still being built; a later constructed form replaces it.
    /// </summary>
    private static MainForm _myUiForm;
    private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));
    /// <summary>
    /// Used twice: as the XML element name for tagged news entries in DownloadNews, and as a prefix
    /// put in front of their names so ShowNewsItems can tell them apart and leave them out of the
    /// visible list.
    /// </summary>
    private static string newsTagPrefix = StringLookup.Get(1249644564);
    /// <summary>
    /// Number of regular news entries shown below the header row; extra entries are still written
    /// to the cache file.
    /// </summary>
    private static int newsItemLimit = 2;

    /// <summary>
    /// Guards RefreshFromService against running twice at once; read and written only under a
    /// SmartLock on the form object.
    /// </summary>
    private bool refreshInProgress;
    /// <summary>
    /// Lets ShowMainWindow run DrawFormForTabletMode only on the first show; later placement
    /// changes come from the tablet-mode and display-settings handlers.
    /// </summary>
    private bool layoutInitialized;

    private IContainer components;
    private TableLayoutPanel mainTableLayout;
    private TableLayoutPanel statusTable;
    private TableLayoutPanel separatorTable;
    private Label statusTopLabel;
    private Label statusBottomLabel;
    private ContextMenuStrip newsContextMenu;
    private ToolStripMenuItem openNewsMenuItem;
    private ToolStripMenuItem extraMenuItem;
    private ToolTip toolTip1;
    private WebBrowser newsBrowser;
    private ImageList newsImageList;
    private ListView newsList;
    private ColumnHeader newsColumn;
    private TransparentPanel tabStrip;
    private TabHost settingsTab;
    private TabHost clientsTab;
    private TabPainter tabPainter;
    private PictureButton refreshSettings;
    private PictureBox statusPicture;
    private PictureBox infoPicture;
    private TableLayoutPanel clientsLayout;
    private SelectablePanel clientsScrollPanel;
    private TableLayoutPanel clientsTable;
    private Label noClientsLabel;
    private CountDisplayLabel connectedCountLabel;
    private CountDisplayLabel disconnectedCountLabel;
    private Label securityLabel;
    internal ExpanderImageBox disconnectedBox;
    private SettingsPanel settingsUI;
    private VScrollBar clientsScrollBar;
    private Panel newsPanel;
    private PictureBox newsLogo;
    internal ExpanderImageBox connectedBox;
    internal ExpanderImageBox securityBox;
    private Label showPassword;
    private Label DataClipboard;
    private FlowLayoutPanel passwordPanel;
    private PictureBox passwordIcon;
    private TableLayoutPanel newsTable;

    /// <summary>
    /// Starts at the enum's zero value, Disabled, so a first SetServiceState(Disabled) would return
    /// early without touching the controls; the constructor's first call uses Initializing so the
    /// controls are set up. ApplyServiceStateChange is the only writer here.
    /// </summary>
    private ServiceState serviceState;
    /// <summary>
    /// Replaced as a whole by IxledorUpdateOptions whenever the service returns a non-null state,
    /// and patched field by field by ApplyIxledorState. The constructor gives it an empty
    /// HotspotSettings so readers of ClientState.data have an object before the service answers.
    /// </summary>
    public IxledorState ClientState;
    /// <summary>
    /// Changed only through SetUpstreamHasInternet, which redraws the status panel when the value
    /// flips.
    /// </summary>
    private bool upstreamHasInternet;
    /// <summary>
    /// Null until the first SetIxledorInfo call with data. SetIxledorInfo either replaces it or
    /// merges the incoming values into it field by field.
    /// </summary>
    public IxledorInfo ConnectionInfo;
    /// <summary>
    /// Last sharing status passed to SetSharingStatus; the status loop compares it with the new
    /// value to detect transitions.
    /// </summary>
    private SharingStatus ixledorStatus;
    /// <summary>
    /// This and the setting fields below mirror the service's settings: IxledorUpdateOptions
    /// overwrites them on each fetch, and the public Set methods store a new value here before
    /// sending it, so the public getters answer without a service call.
    /// </summary>
    private PausePolicy ixledorPausePolicy;
    private bool ixledorEnableIpv4Forward;
    /// <summary>
    /// These defaults hold until the first IxledorUpdateOptions fetch succeeds.
    /// </summary>
    private PowerManagementState ixledorPowerManagement = PowerManagementState.WLAN;
    private AdapterPowerManagementState ixledorAdapterPowerManagement = AdapterPowerManagementState.Off;
    private bool widiUiIsEnabled = true;
    private bool ixledorAdBlocking = true;
    private bool upnpEnabled;
    /// <summary>
    /// Null until the first successful fetch; GetLastKnownName returns it.
    /// </summary>
    private string ixledorRange;

    /// <summary>
    /// Used by RefreshAdapters to read SM_CYHSCROLL, the height of a horizontal scroll bar, which
    /// it subtracts from the news column width when the list overflows.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
    private static extern int GetSystemMetrics(SystemMetric index);

    /// <summary>
    /// The returned value is ignored by both callers.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern int ShowWindow(IntPtr hWnd, uint command);

    /// <summary>
    /// The setup steps each sit in their own try, so a failure is logged and the rest still run.
    /// Several steps depend on earlier ones: setTheme needs MainMenuStrip, reDrawP and clientList,
    /// and the resize hookups need reDrawP, so an early failure makes those later steps throw and
    /// log as well.
    /// </summary>
    internal MainForm(TrayApplication tray)
    {
        _myUiForm = this;

        InitializeComponent();

        // The handle is forced here because the background threads started below check
        // IsHandleCreated before every BeginInvoke or Invoke; without a handle they would drop
        // their UI updates until the form was first shown.
        if (!this.IsHandleCreated)
        {
            try
            {
                this.CreateHandle();
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249645661), ex);
            }
        }

        base.CreateControl();

        try
        {
            // The menu goes into row 0 of mainTableLayout, which InitializeComponent leaves empty
            // for it. MainMenuStrip must be set before setTheme, which colors it through that
            // property.
            MenuStrip menu = MainMenuBuilder.GetInstance().GetMenuStrip();
            menu.Dock = DockStyle.Fill;
            menu.Margin = new Padding(0);
            mainTableLayout.Controls.Add(menu, 0, 0);

            this.MainMenuStrip = menu;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645575), ex);
        }

        try
        {
            tabStrip.SelectTabIndex(0);
            tabStrip.SelectTab(settingsTab);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645546), ex);
        }

        try
        {
            // Must run before the resize hookups and setTheme, both of which dereference reDrawP.
            reDrawP = ReDraw.GetTotalReDraw();
            connectedBox.Panel2.Controls.Add(reDrawP.GetReDraw());
            disconnectedBox.Panel2.Controls.Add(reDrawP.GetReDrawRedundant());
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645514), ex);
        }

        try
        {
            // The client list is built in code and has two rows, one for the menu strip and one
            // for the privacy status, both docked to the top with a 6-pixel left margin.
            clientList = new ListPanel();
            clientList.AutoSize = true;
            clientList.BackColor = Color.White;
            clientList.ColumnCount = 1;
            clientList.ColumnStyles.Clear();
            clientList.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            clientList.Dock = DockStyle.Top;
            clientList.Location = new Point(0, 14);
            clientList.Margin = new Padding(0);
            clientList.Name = StringLookup.Get(1249645490);
            clientList.Size = new Size(287, 20);
            clientList.ForeColor = Color.Black;
            clientList.TabIndex = 1;
            clientList.Visible = true;
            clientList.BorderColor = Color.White;
            clientList.RowCount = 2;
            clientList.RowStyles.Clear();
            clientList.RowStyles.Add(new RowStyle());
            clientList.RowStyles.Add(new RowStyle());

            clientListMenu = new ClientMenuStrip();
            clientListMenu.Dock = DockStyle.Top;
            clientListMenu.Margin = new Padding(6, 0, 0, 0);
            clientList.Controls.Add(clientListMenu, 0, 0);

            privacyStatus = new PrivacyStatusControl();
            privacyStatus.Dock = DockStyle.Top;
            privacyStatus.Margin = new Padding(6, 0, 0, 0);
            clientList.Controls.Add(privacyStatus, 0, 1);

            securityBox.Panel2.Controls.Add(clientList);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645441), ex);
        }

        //setup collapse boxes with controls stored in user settings
        try
        {
            // Each box's open state comes from a persisted dictionary, with the same keys
            // box_Opened writes. When a key is missing the defaults are: connected open,
            // disconnected closed, security open. The Opened handlers are attached only after the
            // states are restored, so restoring does not run box_Opened and save the options
            // again.
            if (UIOptionsStore.GetOptions().cboxStates.ContainsKey(StringLookup.Get(1249645417)))
            {
                connectedBox.Open = UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645417)];
            }
            else
            {
                connectedBox.Open = true;
            }

            if (UIOptionsStore.GetOptions().cboxStates.ContainsKey(StringLookup.Get(1249645384)))
            {
                disconnectedBox.Open = UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645384)];
            }
            else
            {
                disconnectedBox.Open = false;
            }

            if (UIOptionsStore.GetOptions().cboxStates.ContainsKey(StringLookup.Get(1249645358)))
            {
                securityBox.Open = UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645358)];
            }
            else
            {
                securityBox.Open = true;
            }

            connectedBox.Opened += new CollapsibleBox.OpenedHandler(box_Opened);
            disconnectedBox.Opened += new CollapsibleBox.OpenedHandler(box_Opened);
            securityBox.Opened += new CollapsibleBox.OpenedHandler(box_Opened);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645320), ex);
        }

        //add resize events
        try
        {
            // adapters_ControlChanged keeps the count labels, the no-clients label and the
            // disconnected expander in step with the child controls of both client panels.
            reDrawP.GetReDraw().ControlAdded += new ControlEventHandler(adapters_ControlChanged);
            reDrawP.GetReDraw().ControlRemoved += new ControlEventHandler(adapters_ControlChanged);
            reDrawP.GetReDrawRedundant().ControlAdded += new ControlEventHandler(adapters_ControlChanged);
            reDrawP.GetReDrawRedundant().ControlRemoved += new ControlEventHandler(adapters_ControlChanged);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645306), ex);
        }

        //hook up change tablet mode event
        try
        {
            // Entering or leaving tablet mode re-runs the placement in DrawFormForTabletMode.
            Tablet.TabletModeChanged += new Tablet.TabletModeChangeHandler(Tablet_TabletModeChanged);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645221), ex);
        }

        try
        {
            // An owned form stays above its owner and closes with it.
            tutorialOverlay = new TutorialOverlayForm();
            tutorialOverlay.Owner = this;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645206), ex);
        }

        //attach to events
        try
        {
            // A resolution or monitor change re-runs the same placement as a tablet-mode change.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(DisplaySettingsChanged);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645178), ex);
        }

        try
        {
            // setTheme runs after reDrawP and clientList exist because it colors both.
            setTheme();
            passwordIcon.Image = IconResources.GetPasswordIcon();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645096), ex);
        }

        try
        {
            // ClientState gets an empty settings object here so code that reads ClientState.data
            // before the first service fetch has an object. UpdateStatusPanel checks trayApp for
            // null, which covers any redraw before trayApp is stored here.
            Ixledor.UiElements.Exceptions.mainForm = this;
            ClientState = new IxledorState();
            ClientState.data = new HotspotSettings();
            SetBusyFlag(false);
            trayApp = tray;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645071), ex);
        }

        #region Set Tooltips
        try
        {
            // The pro tooltips embed GetProFeatureMessage, which formats the license display names
            // of the pro and max themes into one sentence.
            toolTip1.SetToolTip(refreshSettings, Resources.NewUI_RefreshSettings);
            toolTip1.SetToolTip(settingsUI.ClientsCheckBox, Resources.NewUI_AdBlock_Tooltip);
            toolTip1.SetToolTip(settingsUI.NameCheckBox, Resources.NewUI_FirewallLocal_Tooltip);
            toolTip1.SetToolTip(settingsUI.PasswordCheckBox, Resources.NewUI_FirewallInet_Tooltip);
            toolTip1.SetToolTip(settingsUI.HelpButton, string.Format(Resources.NewUI_HotspotName_Pro_Tooltip, GetProFeatureMessage()));
            toolTip1.SetToolTip(settingsUI.EditButton, string.Format(Resources.NewUI_FirewallInet_Pro_Tooltip, GetProFeatureMessage()));
            toolTip1.SetToolTip(settingsUI.ResetButton, string.Format(Resources.NewUI_FirewallLocal_Pro_Tooltip, GetProFeatureMessage()));
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645050), ex);
        }
        #endregion

        #region Pushing Settings to UI
        try
        {
            settingsUI.UpdateControlVisibility();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645022), ex);
        }
        #endregion

        #region UI Initialized
        try
        {
            // PollingEnabled must be true before the polling thread starts below, or
            // RunStatusLoop's while condition fails at once and the thread ends.
            PollingEnabled = true;
            ConfigPending = false;
            // Busy is set before the connection thread starts, so while serviceConnected is still
            // false SetIxledorStatus shows Initializing rather than ServiceDown. ConnectToService
            // clears it once the first fetch is done.
            SetBusyFlag(true);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249644939), ex);
        }
        #endregion

        // Loaded before ShowMainWindow's CacheClock.IsExpired check, which later decides whether
        // to report and restamp.
        CacheClock.LoadTimestamp();

        #region Service & Async Connect
        try
        {
            // Setting Initializing before the threads start makes the refresh button spin and the
            // status panel show the initializing text until the first status arrives.
            // RefreshAdapters then sizes the news list from whatever items it holds.
            SetServiceState(ServiceState.Initializing);
            RefreshAdapters();
            ArrangeLayout();

            // The callback runs on whichever thread raises the network event, so OnNetworkEvent
            // only sets a flag and marshals its redraw.
            EventNotification.SetNetworkEventCallback(new EventNotification.NetworkEventCallback(OnNetworkEvent));

            // A background thread, so it does not keep the process alive on exit; it runs
            // ConnectToService once.
            Thread ConnectServiceThread = new Thread(new ThreadStart(ConnectToService));
            ConnectServiceThread.IsBackground = true;
            ConnectServiceThread.Name = StringLookup.Get(1249644916) + ConnectServiceThread.ManagedThreadId;
            ConnectServiceThread.Start();

            // The clients tab's lists follow the service's clients on the updater's own thread.
            clientListUpdater = new ClientListUpdater(null);

            try
            {
                // If the polling thread cannot start, nothing else would ever update the status,
                // so the error is reported and the window is forced into view.
                Thread PollingThread = new Thread(new ThreadStart(RunStatusLoop));
                PollingThread.Name = StringLookup.Get(1249644884) + PollingThread.ManagedThreadId;
                PollingThread.IsBackground = true;
                PollingThread.Start();
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_UIError, errorCode = 3473969153u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
                ShowAndActivate();
            }
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_UIError, errorCode = 3473969153u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
            ShowAndActivate();
        }
        #endregion

        try
        {
            // Cached news is posted first so the list fills quickly; FetchNews then downloads on
            // its own thread and posts again. Both post ShowNewsItems with BeginInvoke, so
            // whichever call runs last decides the list.
            LoadCachedNews();

            log.Debug(StringLookup.Get(1249644844));
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249644805), ex);
        }

        #region Get news
        try
        {
            FetchNews();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249644777), ex);
        }
        #endregion

        #region Build Plugin Panels
        log.Debug(StringLookup.Get(1249644751));

        // Each tab plugin gets its own TabHost whose VisibleChanged event is wired to the plugin's
        // TabVisible; a plugin that throws while being built is logged and skipped, and the
        // remaining plugins are still added.
        AvailablePlugins plugs = PluginHost.GetInstance().TabPlugins();

        if (plugs != null)
        {
            foreach (AvailablePlugin plug in plugs)
            {
                try
                {
                    ITabPlugin plugInstance = (ITabPlugin)plug.Instance;

                    TabHost pluginTab = new TabHost();
                    pluginTab.Text = plugInstance.Name;
                    pluginTab.Dock = DockStyle.Fill;
                    pluginTab.VisibleChanged += new EventHandler(plugInstance.TabVisible);

                    Control pluginContent = plugInstance.Tab;
                    pluginContent.Dock = DockStyle.Fill;
                    pluginContent.CreateControl();

                    pluginTab.Controls.Add(pluginContent);
                    tabStrip.Controls.Add(pluginTab);
                    pluginTab.CreateControl();
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.Get(1249644705) + plug.Instance.Name, ex);
                }
            }
        }
        #endregion

        try
        {
            // The driver check runs on a background thread and reports back through BeginInvoke
            // only when the driver is judged missing.
            Thread driverCheckThread = new Thread(new ThreadStart(CheckFilterDriver));
            driverCheckThread.Name = StringLookup.Get(1249644683) + driverCheckThread.ManagedThreadId;
            driverCheckThread.IsBackground = true;
            driverCheckThread.Start();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249644641), ex);
        }

        #region First Tutorial
        try
        {
            // The tutorial is considered only when the saved options say it has not been seen;
            // ShowTutorialIfNeeded makes the final decision.
            if (!UIOptionsStore.GetOptions().hasSeenTutorial)
            {
                log.Debug(StringLookup.Get(1249644615));
                ShowTutorialIfNeeded();
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249644590), ex);
        }
        #endregion
    }

    /// <summary>
    /// Loads the product catalog from its resource on every call, returns the result of the first
    /// filter whose Order equals the argument, and returns false when no filter has that order.
    /// </summary>
    private static bool CheckProductFeature(int order)
    {
        ProductBase product = ProductCatalog.LoadFromResource();
        foreach (PrioritizedFilter filter in product.Products)
        {
            if (filter.Order == order)
            {
                return filter.Filter(product);
            }
        }
        return false;
    }

    /// <summary>
    /// Close can throw when the channel is faulted or the service is gone; Abort then tears the
    /// channel down without a graceful close. Null is accepted because callers pass the client even
    /// when its constructor threw.
    /// </summary>
    private static void CloseClient(IxledorWCFClient client)
    {
        if (client == null)
        {
            return;
        }

        try
        {
            client.Close();
        }
        catch (Exception)
        {
            client.Abort();
        }
    }

    /// <summary>
    /// Returns early when the theme hides banners, or when the user turned the ad space off and
    /// product feature 12 applies; otherwise it hides the browser and shows the news panel.
    /// </summary>
    private void showLoadingBanner()
    {
        if (!ThemeProvider.GetTheme().ShowBanners)
        {
            return;
        }

        if (!UIOptionsStore.GetOptions().showAdspace && CheckProductFeature(12))
        {
            return;
        }

        if (newsBrowser != null)
        {
            newsBrowser.Visible = false;
        }
        newsPanel.Visible = true;
        showNow = true;
    }

    /// <summary>
    /// Uses the same two gates as showLoadingBanner. While showNow is true the browser navigation
    /// runs on a new named thread and the method returns; otherwise the banner panel is shown
    /// instead.
    /// </summary>
    private void Reload_Webpage()
    {
        if (!ThemeProvider.GetTheme().ShowBanners)
        {
            return;
        }

        if (!UIOptionsStore.GetOptions().showAdspace && CheckProductFeature(12))
        {
            return;
        }

        if (showNow)
        {
            Thread loadPageThread = new Thread(new ThreadStart(showLoading));
            loadPageThread.Name = StringLookup.Get(1249648238) + loadPageThread.ManagedThreadId;
            loadPageThread.Start();
            return;
        }

        showLoadingBanner();
    }

    /// <summary>
    /// Formats one sentence naming the pro and max license display names, each read from a new
    /// theme object.
    /// </summary>
    internal static string GetProFeatureMessage()
    {
        return string.Format(Resources.SettingsPanel_promaxFeatureMessage___0___1__feature_, new IxledorTheme.HotspotTheme.ProTheme().NameLicenseDisplay, new IxledorTheme.HotspotTheme.MaxTheme().NameLicenseDisplay);
    }

    internal static string GetMaxFeatureMessage()
    {
        return string.Format(Resources.SettingsPanel_maxFeatureMessage___0__feature_, new IxledorTheme.HotspotTheme.MaxTheme().NameLicenseDisplay);
    }

    /// <summary>
    /// The lock has a 5000 ms timeout; the read is kept inside it so it pairs with writes made
    /// under the same lock.
    /// </summary>
    public static bool GetBusyFlag()
    {
        using (new SmartLock(StringLookup.Get(1249648254), OperationLock, 5000))
        {
            return OperationBusy;
        }
    }

    /// <summary>
    /// Writing the flag does not redraw anything; the next SetSharingStatus call re-derives the
    /// service state from it.
    /// </summary>
    public static void SetBusyFlag(bool busy)
    {
        using (new SmartLock(StringLookup.Get(1249648212), OperationLock, 5000))
        {
            OperationBusy = busy;
        }
    }

    /// <summary>
    /// Returns the last form constructed, or null before any form exists.
    /// </summary>
    public static MainForm GetInstance()
    {
        return _myUiForm;
    }

    private void Tablet_TabletModeChanged(bool tabletMode)
    {
        DrawFormForTabletMode();
    }

    /// <summary>
    /// Display changes arrive on a system-events thread; DrawFormForTabletMode marshals itself to
    /// the UI thread.
    /// </summary>
    private void DisplaySettingsChanged(object sender, EventArgs e)
    {
        log.Debug(StringLookup.Get(1249648178));
        DrawFormForTabletMode();
    }

    internal SettingsPanel GetSettingsPanel()
    {
        return settingsUI;
    }

    // Store the state of the collapsable boxes so they load the previous state next time
    private void box_Opened(CollapsibleBox collapseBox, bool open)
    {
        // The keys match the ones the constructor reads. A box other than these three changes
        // nothing, but the options are still saved.
        if (collapseBox == disconnectedBox)
        {
            UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645384)] = open;
        }
        else if (collapseBox == connectedBox)
        {
            UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645417)] = open;
        }
        else if (collapseBox == securityBox)
        {
            UIOptionsStore.GetOptions().cboxStates[StringLookup.Get(1249645358)] = open;
        }
        // The options are saved on every toggle, so a box state survives even an abnormal exit.
        UIOptionsStore.SaveCurrentOptions();
    }

    //Ensure Theme
    private void setTheme()
    {
        // Layout is suspended while colors and images change, and ResumeLayout sits outside the
        // try so layout resumes even when a step throws.
        this.SuspendLayout();
        try
        {
            // The theme is kept in a field because ApplyServiceStateChange later reads its short
            // name.
            theme = ThemeProvider.GetTheme();

            this.Text = theme.NameLong;
            this.Icon = theme.AppIcon;
            MainMenuStrip.BackColor = theme.ColorBackDark;
            MainMenuStrip.ForeColor = theme.ColorFontLight;
            MainMenuStrip.Renderer = new IxledorMenuDisplay();

            statusTable.BackColor = theme.ColorBackOffDark;
            newsList.BackColor = theme.ColorBackLight;
            statusTopLabel.ForeColor = theme.ColorFontLight;
            statusBottomLabel.ForeColor = theme.ColorFontLight;
            showPassword.ForeColor = Color.Blue;
            DataClipboard.ForeColor = theme.ColorFontLight;

            refreshSettings.ActiveImage = theme.RefreshProgress;
            refreshSettings.HoverImage = theme.RefreshOver;
            refreshSettings.Image = theme.RefreshDefault;
            refreshSettings.PressedImage = theme.RefreshDown;
            refreshSettings.RestImage = theme.RefreshDefault;

            tabStrip.SetTabActiveBackgroundColor(theme.ColorTabActive);
            tabStrip.BackColor = theme.ColorBackLight;
            tabStrip.SetTabActiveFontColor(theme.ColorFontMedium);
            tabStrip.SetTabInactiveBackgroundColor(theme.ColorTabInactive);
            tabStrip.SetTabBackgroundColor(theme.ColorBackOffDark);
            tabStrip.SetSelectedTabFontColor(theme.ColorTabFontActive);
            tabStrip.SetTabFontColor(theme.ColorTabFontInactive);

            noClientsLabel.ForeColor = theme.ColorFontDark;
            reDrawP.GetReDraw().ForeColor = theme.ColorFontDark;
            reDrawP.GetReDrawRedundant().ForeColor = theme.ColorFontDark;
            reDrawP.GetReDraw().BackColor = theme.ColorBackLight;
            reDrawP.GetReDrawRedundant().BackColor = theme.ColorBackLight;
            clientList.BackColor = theme.ColorBackLight;
            clientList.ForeColor = theme.ColorFontDark;
            this.BackColor = theme.ColorBackDark;

            // The fixed grey assigned to newsList here replaces the theme color given to it a few
            // steps above, so the news area stays grey whatever the theme.
            reDrawP.GetReDraw().BorderColor = Color.White;
            reDrawP.GetReDrawRedundant().BorderColor = Color.White;
            newsList.BackColor = Color.FromArgb(238, 238, 238);
            newsPanel.BackColor = Color.FromArgb(238, 238, 238);
            newsLogo.Image = theme.NewsRss;

            connectedBox.BGColor = Color.White;
            disconnectedBox.BGColor = Color.White;
            securityBox.BGColor = Color.White;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249648099), ex);
        }
        this.ResumeLayout();
    }

    /// <summary>
    /// Runs on the thread that raised the event. The flag makes the next status-loop pass refetch
    /// all settings; the internet flag is updated right away from the cached connection info.
    /// </summary>
    private void OnNetworkEvent()
    {
        log.Debug(StringLookup.Get(1249648065));
        refreshNeeded = true;
        UpdateInternetConnectionStatus();
    }

    /// <summary>
    /// Without connection info or an upstream interface the app reports no internet.
    /// </summary>
    private void UpdateInternetConnectionStatus()
    {
        if (GetConnectionInfo() != null && GetConnectionInfo().upstreamInterface != null)
        {
            SetUpstreamHasInternet(GetConnectionInfo().upstreamInterface.hasInternet);
            return;
        }
        SetUpstreamHasInternet(false);
    }

    // Flyout for missing driver error
    private void CheckForOobe()
    {
        try
        {
            // Reads a string value from the local-machine registry under a key built with the
            // cache folder name; if the read throws, the catch logs it and no message is shown.
            string driverUninstalledReg = Ixledor.Library.Registry.ReadString(Microsoft.Win32.RegistryHive.LocalMachine, StringLookup.Get(1249648090) + BuildInfo.CacheFolder, StringLookup.Get(1249648042));

            // Runs on every ShowMainWindow call, so the message box returns each time the window
            // opens while the registry value still holds the marker.
            if (driverUninstalledReg.Contains(StringLookup.Get(1249648056)))
            {
                MessageBox.Show(string.Format(Resources.NewUI_BadInstall_Msg, ThemeProvider.GetTheme().NameShort), Resources.NewUI_BadInstall_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                log.Debug(StringLookup.Get(1249648004));
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647986), ex);
        }
    }

    private void ConnectToService()
    {
        try
        {
            // Runs once on its own thread. The busy flag stays set across IxledorUpdateOptions,
            // and it is cleared here even when that call fails, because IxledorUpdateOptions
            // catches and logs its own errors.
            ConfigPending = false;
            SetBusyFlag(true);
            IxledorUpdateOptions();

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                // IxledorUpdate is posted rather than called because this runs off the UI thread;
                // passing true makes it push settings even in the Update state.
                this.BeginInvoke(new VisibilityHandler(IxledorUpdate), new object[] { true });
            }

            SetBusyFlag(false);
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_UIError, errorCode = 3473969153u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
            ShowAndActivate();
        }
    }

    public SharingStatus GetSharingStatus()
    {
        return GetCurrentSharingStatus();
    }

    #region Async & Threaded Service and State

    /// <summary>
    /// Background Monitor for Service
    /// </summary>
    public void RunStatusLoop()
    {
        // Each pass opens a client under statusLoopLock, reads the status, reacts to any
        // transition and refreshes if needed; then, outside the lock, it checks the news age and
        // the periodic notice and sleeps five seconds.
        while (PollingEnabled)
        {
            using (new SmartLock(StringLookup.Get(1249647967), statusLoopLock, 5000))
            {
                IxledorWCFClient client = null;

                try
                {
                    client = new IxledorWCFClient();

                    // The previous status is read before SetSharingStatus overwrites it, so the
                    // branches below can tell a transition from a repeat.
                    SharingStatus previousStatus = GetCurrentSharingStatus();
                    SetSharingStatus(client.GetStatus());

                    // wasConnected is read before serviceConnected is set, so the SetSharingStatus
                    // call just above mapped the service state with the old value (ServiceDown or
                    // Initializing after an outage). The reconnect forces refreshNeeded below, and
                    // IxledorUpdateOptions then calls SetSharingStatus again with serviceConnected
                    // true, which corrects the state in the same pass.
                    bool wasConnected = serviceConnected;
                    serviceConnected = true;

                    if (GetCurrentSharingStatus() == SharingStatus.On)
                    {
                        // The clients tab is selected only on the pass where sharing turns On from
                        // one of these statuses; further On passes leave the chosen tab alone.
                        if (previousStatus == SharingStatus.Stopped || previousStatus == SharingStatus.Restarting
                            || previousStatus == SharingStatus.Starting || previousStatus == SharingStatus.Stopping
                            || previousStatus == SharingStatus.Paused)
                        {
                            if (this.IsHandleCreated && !this.IsDisposed)
                            {
                                this.BeginInvoke(new UiActionHandler(ShowClientsTab));
                            }
                        }

                        // Busy plus ConfigPending means a configuration change started from this
                        // UI has now settled. A failed result is shown once. On success, with
                        // feature 14 off, a setting is parsed into minUpgrade; TryParse leaves 0
                        // when the text does not parse, so for example "30" sends a notice
                        // carrying "30" and unparsable text sends one carrying "0".
                        if (GetBusyFlag() && ConfigPending)
                        {
                            ActionResult res = client.GetLastResult();
                            if (!res.res)
                            {
                                ErrorReporter.ShowError(res.err, Resources.NewUI_ConfigureError_Title, log, null);
                            }
                            else if (!CheckProductFeature(14) && GetConnectionInfo() != null)
                            {
                                int minUpgrade = 0;
                                int.TryParse(Ixledor.SettingsRepository.Controller.Instance.Get(StringLookup.Get(1249655971), StringLookup.Get(1249647920)), out minUpgrade);

                                if (minUpgrade > -1)
                                {
                                    NameValueCollection data = new NameValueCollection();
                                    data.Add(StringLookup.Get(1249647878), minUpgrade.ToString());

                                    GetInstance().sendEndedMessage(StringLookup.Get(1249647888), data);
                                }
                            }

                            // Clear flag so we don't get annoying error popups
                            ConfigPending = false;
                        }

                        // The busy flag is cleared on every On pass, whether or not a change was
                        // pending.
                        SetBusyFlag(false);
                        SetIxledorInfo(client.GetInfo());

                        // upTime holds ticks. With minUpgrade 30, nagSeconds is 30 × 60 − 10 =
                        // 1790, so the notice fires once uptime reaches 29 minutes 50 seconds; the
                        // five-minute gap since lastUpgradeNag then spaces repeats while the state
                        // stays On. A minUpgrade of 0 never sends.
                        if (!CheckProductFeature(14) && GetConnectionInfo() != null)
                        {
                            TimeSpan upTime = new TimeSpan(GetConnectionInfo().upTime);
                            int minUpgrade = 0;
                            int.TryParse(Ixledor.SettingsRepository.Controller.Instance.Get(StringLookup.Get(1249655971), StringLookup.Get(1249647920)), out minUpgrade);

                            int nagSeconds = minUpgrade * 60 - 10;
                            TimeSpan sinceNag = DateTime.Now - lastUpgradeNag;
                            if (sinceNag.TotalMinutes > 5d && minUpgrade > 0 && upTime.TotalSeconds >= nagSeconds)
                            {
                                SendUpgradeNag();
                            }
                        }
                    }
                    else if (GetCurrentSharingStatus() == SharingStatus.Starting || GetCurrentSharingStatus() == SharingStatus.Stopping || GetCurrentSharingStatus() == SharingStatus.Restarting)
                    {
                        // ConfigPending is cleared only when no busy operation was under way, so a
                        // transition started elsewhere never produces the result popup, while one
                        // started with busy and ConfigPending set keeps its pending report.
                        if (!GetBusyFlag())
                        {
                            ConfigPending = false;
                        }
                        SetBusyFlag(true);
                    }
                    else if (GetCurrentSharingStatus() == SharingStatus.Stopped || GetCurrentSharingStatus() == SharingStatus.Paused)
                    {
                        // The settings tab is selected only on the pass where sharing becomes
                        // Stopped or Paused from another status.
                        if (previousStatus != SharingStatus.Stopped && previousStatus != SharingStatus.Paused)
                        {
                            if (this.IsHandleCreated && !this.IsDisposed)
                            {
                                this.BeginInvoke(new UiActionHandler(ShowSettingsTab));
                            }
                        }

                        // Same settle check as for On, but the notice carries no data.
                        if (GetBusyFlag() && ConfigPending)
                        {
                            ActionResult res = client.GetLastResult();
                            if (!res.res)
                            {
                                ErrorReporter.ShowError(res.err, Resources.NewUI_ConfigureError_Title, log, null);
                            }
                            else if (!CheckProductFeature(14) && GetConnectionInfo() != null)
                            {
                                int minUpgrade = 0;
                                int.TryParse(Ixledor.SettingsRepository.Controller.Instance.Get(StringLookup.Get(1249655971), StringLookup.Get(1249647920)), out minUpgrade);

                                if (minUpgrade > -1)
                                {
                                    GetInstance().sendEndedMessage(StringLookup.Get(1249647847), null);
                                }
                            }

                            // Clear flag so we don't get annoying error popups
                            ConfigPending = false;
                        }

                        SetBusyFlag(false);
                    }
                    else if (GetServiceState() == ServiceState.ServiceDown || GetServiceState() == ServiceState.Initializing)
                    {
                        // Reached only when the status is none of the six handled above and the
                        // derived state says the service is down or initializing; the busy flag is
                        // cleared and a full refresh is queued for this pass.
                        SetBusyFlag(false);
                        refreshNeeded = true;
                    }

                    if (!wasConnected)
                    {
                        // A reconnect after an outage, and the very first successful pass, force a
                        // full refresh.
                        refreshNeeded = true;
                    }

                    if (refreshNeeded)
                    {
                        // The refresh runs on this thread while statusLoopLock is held, so the
                        // next pass waits for it to finish.
                        IxledorUpdateOptions();
                        if (this.IsHandleCreated && !this.IsDisposed)
                        {
                            this.BeginInvoke(new UiActionHandler(OnStateRefreshed));
                        }
                        refreshNeeded = false;
                    }

                    // While the window is hidden, every pass posts a tray hint.
                    if (!this.Visible && this.IsHandleCreated && !this.IsDisposed)
                    {
                        this.BeginInvoke(new UiActionHandler(() => trayApp.ShowTrayHint()));
                    }
                }
                catch (System.ServiceModel.EndpointNotFoundException)
                {
                    // The client is still closed in the finally block below.
                    log.Error(StringLookup.Get(1249647861));

                    serviceConnected = false;
                    // The busy flag is cleared before the status is reset. With serviceConnected
                    // false, SetIxledorStatus shows Initializing while busy and ServiceDown
                    // otherwise, so in this order an unreachable endpoint shows ServiceDown.
                    SetBusyFlag(false);

                    //Even if we can't connect try to reset to default settings
                    SetSharingStatus(SharingStatus.Stopped);
                }
                catch (OutOfMemoryException)
                {
                    log.Error(StringLookup.Get(1249647787));
                    // Application.Restart closes the application and starts a new instance.
                    Application.Restart();
                }
                catch (Exception ex)
                {
                    // Any other failure is handled like an unreachable endpoint: the service is
                    // treated as disconnected and the status reset to Stopped.
                    log.Error(StringLookup.Get(1249647719), ex);

                    serviceConnected = false;
                    SetBusyFlag(false);

                    //Even if we can't connect try to reset to default settings
                    SetSharingStatus(SharingStatus.Stopped);
                }
                finally
                {
                    CloseClient(client);
                }
            }

            try
            {
                // With LastNewsFetch still MinValue the elapsed time is huge, so the first pass
                // fetches. When banners are off FetchNews returns without stamping, so this check
                // repeats each pass and returns at once.
                DateTime now = DateTime.Now;
                TimeSpan elapsed = now.Subtract(LastNewsFetch);

                if (elapsed.TotalHours > 48d)
                {
                    FetchNews();
                }
            }
            catch (Exception ex2)
            {
                log.Error(StringLookup.Get(1249647742), ex2);
            }

            // Periodic notification
            try
            {
                // TryParse sets its output to 0 when the text does not parse, replacing the
                // initial 20 as well. With minUpgrade 60 and minPeriodic 20, the notice fires once
                // uptime passes 20 minutes and more than 60 minutes have passed since
                // lastPeriodic. Without connection info the upTime read throws and the catch below
                // logs it.
                if (GetCurrentSharingStatus() == SharingStatus.On && !CheckProductFeature(11))
                {
                    DateTime now = DateTime.Now;
                    TimeSpan sincePeriodic = now.Subtract(UIOptionsStore.GetOptions().lastPeriodic);
                    uint minPeriodic = 20u;
                    uint minUpgrade = 0u;

                    uint.TryParse(Ixledor.SettingsRepository.Controller.Instance.Get(StringLookup.Get(1249655971), StringLookup.Get(1249647709)), out minUpgrade);
                    uint.TryParse(Ixledor.SettingsRepository.Controller.Instance.Get(StringLookup.Get(1249655971), StringLookup.Get(1249647660)), out minPeriodic);

                    TimeSpan upTime = new TimeSpan(GetConnectionInfo().upTime);

                    if (minUpgrade > 0u && upTime.TotalMinutes > minPeriodic && sincePeriodic.TotalMinutes > minUpgrade)
                    {
                        sendEndedMessage(StringLookup.Get(1249647617), null);
                        // The time is saved so the 60-minute-style gap holds across restarts.
                        UIOptionsStore.GetOptions().lastPeriodic = DateTime.Now;
                        UIOptionsStore.SaveCurrentOptions();
                    }
                }
            }
            catch (Exception ex3)
            {
                log.Error(StringLookup.Get(1249647632), ex3);
            }

            try
            {
                // The five-second sleep sets the polling rate and the granularity of every timer
                // check in the loop.
                Thread.Sleep(5000);
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249647608), ex);
            }
        }
    }

    #endregion

    private void SendUpgradeNag()
    {
        // The stamp is taken before sending, so the five-minute gap counts from the attempt
        // whether or not the send succeeds.
        lastUpgradeNag = DateTime.Now;
        sendEndedMessage(StringLookup.Get(1249647524), null);
    }

    /// <summary>
    /// Send a notification
    /// </summary>
    internal bool sendEndedMessage(string why, NameValueCollection data)
    {
        // The call's outcome is not checked; the method returns true in every case.
        Ixledor.gopher.Lib.DoN(why, data);
        return true;
    }

    protected override void SetVisibleCore(bool value)
    {
        // Calls that arrive after disposal are ignored instead of reaching the base class.
        if (this.IsDisposed)
        {
            return;
        }

        base.SetVisibleCore(value);
    }

    public void SetStatusTooltip(string tip)
    {
        toolTip1.SetToolTip(statusTopLabel, tip);
        toolTip1.SetToolTip(statusBottomLabel, tip);
    }

    private void RefreshAdapters()
    {
        try
        {
            // Sums the heights of all news rows and clamps the list height to 20–120 pixels. For a
            // header and two items each 17 pixels tall, h is 51, so the list is 51 tall and the
            // column 250 wide.
            int h = 0;

            //Calculate maximum height to adjust window
            foreach (ListViewItem lvi in newsList.Items)
            {
                h += lvi.Bounds.Height;
            }

            newsList.Height = Math.Min(120, Math.Max(20, h));
            // Above 120 pixels the column is narrowed by the scroll-bar height taken from
            // GetSystemMetrics.
            if (h > 120)
            {
                newsList.Columns[0].Width = 250 - GetSystemMetrics(SystemMetric.SM_CYHSCROLL);
            }
            else
            {
                newsList.Columns[0].Width = 250;
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647542), ex);
        }
    }

    private void IxledorUpdate(bool reviewAdapters)
    {
        log.Debug(StringLookup.Get(1249647499));

        try
        {
            // Passing true always pushes the cached settings into the settings panel; false skips
            // that while the state is Update.
            if (reviewAdapters || GetServiceState() != ServiceState.Update)
            {
                settingsUI.SetSettings(ClientState.data);
                settingsUI.SetInterfaces(ClientState.interfaceList);
                settingsUI.SetSavedProfiles(ClientState.repeatableNetworks);
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645709), ex);
        }

        try
        {
            // The menu's UPnP check mark is refreshed on every call, in its own try.
            MainMenuBuilder.GetInstance().RefreshUpnpChecked();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249645709), ex);
        }

        log.Debug(StringLookup.Get(1249647466));
    }

    private void IxledorUpdateOptions()
    {
        log.Debug(StringLookup.Get(1249647428));
        IxledorWCFClient client = null;

        try
        {
            // One client serves all the reads below. The status is read first, so SetSharingStatus
            // redraws with the fresh status before the state and settings arrive.
            client = new IxledorWCFClient();

            SharingStatus stat = client.GetStatus();
            SetSharingStatus(stat);

            IxledorState state = client.GetState();

            // A null state leaves the previous ClientState and the settings panel unchanged.
            if (state != null)
            {
                ClientState = state;
                settingsUI.SetSettings(ClientState.data);
                settingsUI.SetInterfaces(ClientState.interfaceList);
                settingsUI.SetSavedProfiles(ClientState.repeatableNetworks);
            }

            // A failure partway through leaves the settings read so far updated and the rest
            // stale; the catch logs it and the client is closed in finally.
            StoreUpnpServer(client.GetUPnPServer());
            StorePausePolicy(client.GetPausePolicy());
            StorePowerManagement(client.GetPowerManagement());
            StoreEnableIpv4Forward(client.GetEnableIpv4Forward());
            StoreAdapterPowerManagement(client.GetAdapterPowerManagement());
            StoreAdBlocking(client.IsAdBlocking());
            StoreIPRange(client.GetIPRange());
            StoreAllowWidi(client.GetAllowWidi());

            // GetDefaultClientAccess opens a second client of its own while this one is still
            // open.
            ClientAccessRights rights = GetDefaultClientAccess();

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                // The checkbox write is posted to the UI thread because this method runs on
                // background threads too.
                this.BeginInvoke(new UiActionHandler(delegate()
                {
                    settingsUI.NameCheckBox.Checked = rights.Local;
                    settingsUI.PasswordCheckBox.Checked = rights.Internet;
                }));
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647401), ex);
        }
        finally
        {
            CloseClient(client);
        }
    }

    public static void StopService()
    {
        IxledorWCFClient client = null;

        try
        {
            // Failures are swallowed, so the caller learns nothing about whether the stop went
            // through.
            client = new IxledorWCFClient();
            client.Stop();
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    /// <summary>
    /// Refresh the UI and adapters from the service
    /// </summary>
    public void RefreshFromService()
    {
        // The state is set to Refreshing before the re-entry check, so a second click during a
        // refresh still shows the spinning button. Only one refresh runs at a time;
        // refreshInProgress is guarded by a lock on the form itself. The state leaves Refreshing
        // through the SetSharingStatus call inside IxledorUpdateOptions.
        SetServiceState(ServiceState.Refreshing);

        // The lock is on the form object and is held only for the test-and-set, not for the
        // refresh itself.
        using (new SmartLock(StringLookup.Get(1249647337), this, 5000))
        {
            if (refreshInProgress)
            {
                return;
            }

            refreshInProgress = true;
        }

        try
        {
            // FetchNews only starts a thread; IxledorUpdateOptions then runs on this thread, and
            // Invoke waits until the UI has taken the new settings before RefreshStatus runs.
            FetchNews();
            IxledorUpdateOptions();

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new VisibilityHandler(IxledorUpdate), new object[] { true });
            }
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_RefreshError_Title, errorCode = 3473969154u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
            ShowAndActivate();
        }

        try
        {
            settingsUI.RefreshStatus();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_RefreshError_Title, errorCode = 3473969155u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
            ShowAndActivate();
        }

        // The flag is cleared after both stages, including after errors, because each stage
        // catches its own exceptions.
        using (new SmartLock(StringLookup.Get(1249647305), this, 5000))
        {
            refreshInProgress = false;
        }
    }

    private void refreshSettings_Click(object sender, EventArgs e)
    {
        // A refresh starts only from a settled state; a click during Starting, Stopping,
        // Initializing, Restarting, Refreshing or ServiceDown does nothing.
        if (GetServiceState() == ServiceState.Disabled || GetServiceState() == ServiceState.Enabled
            || GetServiceState() == ServiceState.Update || GetServiceState() == ServiceState.Paused)
        {
            Thread refreshThread = new Thread(new ThreadStart(RefreshFromService));
            refreshThread.Name = StringLookup.Get(1249647275) + refreshThread.ManagedThreadId;
            refreshThread.Start();
            Reload_Webpage();
        }
    }

    public void RequestShowMainWindow()
    {
        ShowMainWindow();
    }

    public void HideToTray()
    {
        // The size is saved before hiding so the current size is kept in the options.
        SaveWindowSize();
        this.Hide();
    }

    private void SaveWindowSize()
    {
        // Only a normal, non-tablet window is recorded, so a maximized or tablet size never
        // replaces the stored one.
        if (this.WindowState == FormWindowState.Normal && !Tablet.IsTabletMode)
        {
            UIOptionsStore.GetOptions().height = this.Height;
            UIOptionsStore.GetOptions().width = this.Width;
        }
    }

    public void ShowAndActivate()
    {
        // From another thread the call is re-sent synchronously through Invoke, or dropped when no
        // handle exists.
        if (InvokeRequired)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new ShowWindowHandler(ShowAndActivate), new object[0]);
            }
            return;
        }

        try
        {
            this.PerformLayout();
            this.ShowInTaskbar = true;
            this.Show();
            this.BringToFront();
            this.Activate();
            // Restoring after Show brings back a window that was minimized.
            ShowWindow(this.Handle, SW_RESTORE);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647234), ex);
        }
    }

    internal void SelectTabByName(string name, bool show)
    {
        // From another thread the call is posted with BeginInvoke, so the caller does not wait for
        // the tab change.
        if (InvokeRequired)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new TabSelectHandler(SelectTabByName), new object[] { name, show });
            }
            return;
        }

        if (show)
        {
            ShowMainWindow();
        }

        foreach (Control control in tabStrip.Controls)
        {
            TabHost tab = control as TabHost;
            // The match ignores case through ToLower; the first tab with the name wins, and an
            // unknown name selects nothing.
            if (tab != null && tab.Text.ToLower().Equals(name.ToLower()))
            {
                tabStrip.SelectTab(tab);
                return;
            }
        }
    }

    public void ShowMainWindow()
    {
        try
        {
            // Re-entered on the UI thread through Invoke; the rest of the method then runs there.
            if (InvokeRequired)
            {
                this.Invoke(new UiActionHandler(ShowMainWindow));
                return;
            }

            this.ShowInTaskbar = true;

            if (!layoutInitialized)
            {
                DrawFormForTabletMode();
                layoutInitialized = true;
            }

            LastShown = DateTime.Now;
            this.PerformLayout();
            CheckForOobe();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647260), ex);
        }

        try
        {
            // Refreshing matches no case here, so the selected tab stays as it was.
            switch (GetServiceState())
            {
                case ServiceState.Disabled:
                case ServiceState.Starting:
                case ServiceState.Stopping:
                case ServiceState.Initializing:
                case ServiceState.ServiceDown:
                case ServiceState.Update:
                case ServiceState.Restarting:
                case ServiceState.Paused:
                    tabStrip.SelectTab(settingsTab);
                    break;
                case ServiceState.Enabled:
                    tabStrip.SelectTab(clientsTab);
                    break;
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647224), ex);
        }

        try
        {
            ShowWindow(this.Handle, SW_RESTORE);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647141), ex);
        }

        // The stored size is applied only to a normal, non-tablet window.
        if (!Tablet.IsTabletMode && this.WindowState == FormWindowState.Normal)
        {
            RestoreWindowSize();
        }

        this.Show();
        this.BringToFront();
        this.Activate();

        settingsUI.RefreshStatus();

        // CacheClock limits the report to once per expiry period: the timestamp is saved right
        // after reporting.
        if (CacheClock.IsExpired())
        {
            CrashReporter.ReportDefault();
            CacheClock.SaveTimestamp();
        }
    }

    /// <summary>
    /// A stored size is applied only when it lies within MinimumSize..MaximumSize, where an empty
    /// MaximumSize sets no upper limit; otherwise the stored value is overwritten with the current
    /// one. Height and width are checked separately.
    /// </summary>
    private void RestoreWindowSize()
    {
        // With MinimumSize 405×585 from InitializeComponent and no MaximumSize, a stored height of
        // 300 is rejected and replaced by the current height, while a stored height of 700 is
        // applied.
        int height = UIOptionsStore.GetOptions().height;
        if (height >= this.MinimumSize.Height && (this.MaximumSize.Height == 0 || height <= this.MaximumSize.Height))
        {
            this.Height = height;
        }
        else
        {
            UIOptionsStore.GetOptions().height = this.Height;
        }

        int width = UIOptionsStore.GetOptions().width;
        if (width >= this.MinimumSize.Width && (this.MaximumSize.Width == 0 || width <= this.MaximumSize.Width))
        {
            this.Width = width;
            return;
        }

        UIOptionsStore.GetOptions().width = this.Width;
    }

    // Either repaint the UI as desktop or as tablet
    private void DrawFormForTabletMode()
    {
        try
        {
            // Re-entered on the UI thread through Invoke, since the tablet-mode and display events
            // arrive on other threads.
            if (InvokeRequired)
            {
                this.Invoke(new UiActionHandler(DrawFormForTabletMode));
                return;
            }

            // In tablet mode the window is maximized with no minimize or maximize boxes and no
            // placement.
            if (Tablet.IsTabletMode)
            {
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.WindowState = FormWindowState.Maximized;
                return;
            }

            // On the desktop the window returns to normal size and is placed beside the taskbar,
            // near the tray corner.
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.WindowState = FormWindowState.Normal;
            RestoreWindowSize();

            Point location = Point.Empty;
            Screen screen = Screen.PrimaryScreen;
            AppBar.TaskbarEdge edge;
            int taskbarSize;
            bool autoHide;

            // The helper reports the taskbar edge, its thickness, its auto-hide setting and the
            // screen it sits on; a null screen falls back to the primary screen.
            AppBar.GetTaskbarInfo(out edge, out taskbarSize, out autoHide, out screen);
            int margin = 5;

            if (screen == null)
            {
                screen = Screen.PrimaryScreen;
                log.Debug(StringLookup.Get(1249647109) + screen.DeviceName);
            }
            else
            {
                log.Debug(StringLookup.Get(1249647095) + screen.DeviceName);
            }

            Rectangle bounds = screen.Bounds;

            // For a bottom taskbar 40 pixels thick on a 1920×1080 screen at the origin, with a
            // 405×585 window and a 5-pixel margin, the height fits and the location is (1920 − 405
            // − 5, 1080 − 40 − 585 − 5) = (1510, 450). Only top and bottom edges subtract the
            // taskbar from the height limit; an edge value not listed leaves the location at (0,
            // 0).
            switch (edge)
            {
                case AppBar.TaskbarEdge.Bottom:
                    if (this.Height > bounds.Height - taskbarSize - margin)
                    {
                        this.Height = bounds.Height - taskbarSize - margin;
                    }
                    location = new Point(bounds.Right - this.Width - margin, bounds.Top + bounds.Height - taskbarSize - this.Height - margin);
                    // The tray menu opens toward the inside of the screen: left for bottom, top
                    // and right taskbars, right for a left taskbar.
                    trayApp.SetMenuDropDownDirection(ToolStripDropDownDirection.Left);
                    break;
                case AppBar.TaskbarEdge.Top:
                    if (this.Height > bounds.Height - taskbarSize - margin)
                    {
                        this.Height = bounds.Height - taskbarSize - margin;
                    }
                    location = new Point(bounds.Right - this.Width - margin, bounds.Top + taskbarSize + margin);
                    trayApp.SetMenuDropDownDirection(ToolStripDropDownDirection.Left);
                    break;
                case AppBar.TaskbarEdge.Left:
                    if (this.Height > bounds.Height - margin)
                    {
                        this.Height = bounds.Height - margin;
                    }
                    location = new Point(bounds.Left + margin + taskbarSize, bounds.Top + bounds.Height - this.Height - margin);
                    trayApp.SetMenuDropDownDirection(ToolStripDropDownDirection.Right);
                    break;
                case AppBar.TaskbarEdge.Right:
                    if (this.Height > bounds.Height - margin)
                    {
                        this.Height = bounds.Height - margin;
                    }
                    location = new Point(bounds.Right - this.Width - taskbarSize - margin, bounds.Top + bounds.Height - this.Height - margin);
                    trayApp.SetMenuDropDownDirection(ToolStripDropDownDirection.Left);
                    break;
            }

            log.Debug(string.Concat(new object[] { StringLookup.Get(1249647056), location.X, StringLookup.Get(1249647013), location.Y }));
            this.Location = location;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249647024), ex);
        }
    }

    private void CatchClose(object sender, FormClosedEventArgs e)
    {
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Only a user close is turned into hide-to-tray; closes for shutdown or application exit
        // go through.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            HideToTray();

            try
            {
                this.ShowInTaskbar = false;
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249646991), ex);
            }

            // Cancelling keeps the form alive; the balloon then tells the user for 1000 ms that
            // the app is still running in the tray.
            e.Cancel = true;
            trayApp.ShowBalloon(1000, string.Format(Resources.NewUI_RunningInTray, ThemeProvider.GetTheme().NameShort), Resources.NewUI_ClickToOpen, ToolTipIcon.Info);
        }
    }

    private void launchWebPage2(object sender, EventArgs e)
    {
        launchWebPage();
    }

    /// <summary>
    /// Launch a webpage
    /// </summary>
    /// <param name="sender">Typically the URL</param>
    private void launchWebPage(object sender)
    {
        try
        {
            // Runs on the thread launchWebPage starts, so a failure is reported and the window
            // shown through BeginInvoke.
            Commands.LaunchUrl((string)sender);
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_NewsError, errorCode = 3473965057u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new ShowWindowHandler(ShowAndActivate), new object[0]);
            }
        }
    }

    private void launchWebPage()
    {
        // A URL opens only when exactly one row is selected. The header row carries the site URL
        // in its Tag, so it opens like the news rows.
        if (newsList.SelectedItems.Count != 1)
        {
            return;
        }

        CrashReporter.ReportWarning(newsList.SelectedItems[0].Tag.ToString());

        try
        {
            // Each activation starts a new thread that opens the Tag as a URL, so the UI thread
            // does not wait for the launch.
            new Thread(new ParameterizedThreadStart(this.launchWebPage)).Start((string)newsList.SelectedItems[0].Tag);
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors() { errorText = Resources.NewUI_NewsError, errorCode = 3473965057u }, Resources.Resources_NewUI_UIError_Title, log, ex, null);
            ShowAndActivate();
        }
    }

    private void newsList_ItemActivate(object sender, EventArgs e)
    {
        launchWebPage();
    }

    // Don't show menu for item below count of URLs
    private void newsCM_Opening(object sender, CancelEventArgs e)
    {
        try
        {
            // The context menu stays closed when no row is selected, because its only item acts on
            // the selection.
            if (newsList.SelectedItems.Count < 1)
            {
                e.Cancel = true;
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646964), ex);
        }
    }

    internal HotspotSettings GetHotspotSettings()
    {
        return ClientState.data;
    }

    internal IxledorState GetIxledorState()
    {
        return ClientState;
    }

    internal void ApplyIxledorState(IxledorState s)
    {
        try
        {
            // Fields are copied into the existing ClientState rather than replacing it, so values
            // not listed here, such as saved profiles, are kept. Both currentAPMode objects must
            // be non-null; otherwise the catch logs the failure.
            ClientState.data.currentAPGuid = s.data.currentAPGuid;
            ClientState.data.currentAPMode.enc = s.data.currentAPMode.enc;
            ClientState.data.currentAPMode.mode = s.data.currentAPMode.mode;
            ClientState.data.internet = s.data.internet;
            ClientState.data.internetGuid = s.data.internetGuid;
            ClientState.data.password = s.data.password;
            ClientState.data.ssid = s.data.ssid;
            ClientState.interfaceList = s.interfaceList;

            log.Debug(StringLookup.Get(1249646923));
            IxledorUpdate(true);

            // When the new state asks to run and no operation is busy, the state becomes
            // Restarting if sharing is already enabled and Starting otherwise, and the start
            // checks run on a new thread. While busy the start request is dropped.
            if (s.data.ConfiguredToRun2)
            {
                if (GetBusyFlag())
                {
                    return;
                }

                if (GetServiceState() == ServiceState.Enabled)
                {
                    SetServiceState(ServiceState.Restarting);
                }
                else
                {
                    SetServiceState(ServiceState.Starting);
                }

                Thread vSetCommand = new Thread(new ThreadStart(settingsUI.RunStartChecks));
                vSetCommand.Name = StringLookup.Get(1249646883) + vSetCommand.ManagedThreadId;
                vSetCommand.Start();
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646851), ex);
        }
    }

    public bool GetUpnpServerEnabled()
    {
        return GetUpnpServer();
    }

    public void SetUpnpServerEnabled(bool set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            // Equal values cause no service call. The cache is written before the call and a
            // failure is swallowed, so after a failure the getter returns the new value until the
            // next IxledorUpdateOptions reloads it. The other setters below follow the same
            // pattern.
            if (set != GetUpnpServer())
            {
                StoreUpnpServer(set);
                client.SetUseUPnPServer(GetUpnpServer());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    public bool GetIpv4ForwardEnabled()
    {
        return GetIxledorEnableIPV4Forward();
    }

    public void SetIpv4ForwardEnabled(bool set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            if (set != GetIxledorEnableIPV4Forward())
            {
                StoreEnableIpv4Forward(set);
                client.SetEnableIpv4Forward(GetIxledorEnableIPV4Forward());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    public PowerManagementState GetPowerManagement()
    {
        return GetIxledorPowerManagement();
    }

    public void SetPowerManagement(PowerManagementState set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            if (set != GetIxledorPowerManagement())
            {
                StorePowerManagement(set);
                client.SetPowerManagement(GetIxledorPowerManagement());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    public AdapterPowerManagementState GetAdapterPowerManagement()
    {
        return GetIxledorAdapterPowerManagement();
    }

    public void SetAdapterPowerManagement(AdapterPowerManagementState set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            if (set != GetIxledorAdapterPowerManagement())
            {
                StoreAdapterPowerManagement(set);
                client.SetAdapterPowerManagement(GetIxledorAdapterPowerManagement());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    public string GetLastKnownName()
    {
        return GetRange();
    }

    public bool GetWidiAllowed()
    {
        return GetAllowWidi();
    }

    public void SetWidiAllowed(bool set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            if (set != GetAllowWidi())
            {
                StoreAllowWidi(set);
                client.SetAllowWidi(GetAllowWidi());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    public PausePolicy GetPausePolicy()
    {
        return GetIxledorPausePolicy();
    }

    public void SetPausePolicy(PausePolicy set)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();

            if (set != GetIxledorPausePolicy())
            {
                StorePausePolicy(set);
                client.SetPausePolicy(GetIxledorPausePolicy());
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal void SetClientInternetAccess(IxledorNOWClientData clientData, bool enabled)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            // Changes one client's internet access on the service; a failure is logged and the
            // client closed.
            client.SetClientAccessInternet(clientData, enabled);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646870), ex);
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal void SetClientLocalAccess(IxledorNOWClientData clientData, bool enabled)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            client.SetClientAccessLocal(clientData, enabled);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646847), ex);
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal bool RemoveClientData(IxledorNOWClientData clientData)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            client.RemoveClientData(clientData);
            // True only when the service call returns; any exception yields false after being
            // logged.
            return true;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646753), ex);
        }
        finally
        {
            CloseClient(client);
        }

        return false;
    }

    internal void UpdateClientData(IxledorNOWClientData clientData)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            client.UpdateClientData(clientData);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646753), ex);
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal void UpdateClientControls(ClientRow row)
    {
        // Takes the same lock as updateAllAdapters so the panels' child lists do not change
        // underneath. Boxes are matched to the row by reference and refreshed in both panels.
        using (new SmartLock(StringLookup.Get(1249646783), ReDraw.lockAdapter, 5000))
        {
            foreach (ClientStatusBox box in reDrawP.GetReDraw().Controls)
            {
                if (box.GetView() == row)
                {
                    reDrawP.GetReDraw().Update(box);
                }
            }

            foreach (ClientStatusBox box in reDrawP.GetReDrawRedundant().Controls)
            {
                if (box.GetView() == row)
                {
                    reDrawP.GetReDrawRedundant().Update(box);
                }
            }
        }
    }

    private void MainForm_ResizeEnd(object sender, EventArgs e)
    {
        // A finished drag-resize records the new size through the same rules as hiding.
        SaveWindowSize();
    }

    private void settingsTab_Selected(object sender, EventArgs e)
    {
        CrashReporter.Ignore(StringLookup.Get(1249646740));
    }

    private void clientsTab_Selected(object sender, EventArgs e)
    {
        CrashReporter.Ignore(StringLookup.Get(1249646695));
    }

    private void tabStrip_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is the settings tab and 1 the clients tab; plugin tabs added after them have no
        // handler here.
        switch (tabStrip.GetSelectedIndex())
        {
            case 0:
                settingsTab_Selected(sender, e);
                return;
            case 1:
                clientsTab_Selected(sender, e);
                return;
        }
    }

    public void OnLocalAccessClicked(object sender, EventArgs e)
    {
        // Forwards to checkOfLocal.
        checkOfLocal(sender, e);
    }

    public void OnAdBlockClicked(object sender, EventArgs e)
    {
        // Forwards to checkOfInet.
        checkOfInet(sender, e);
    }

    public void OnInternetAccessToggled(object sender, EventArgs e)
    {
        // Acts only when the service default differs from the checkbox. Each
        // GetDefaultClientAccess call is a separate service round trip.
        if (GetDefaultClientAccess().Internet != settingsUI.PasswordCheckBox.Checked)
        {
            ClientAccessRights defaultRights = GetDefaultClientAccess();
            string words;
            if (defaultRights.Internet)
            {
                words = Resources.NewUI_DisablingInternetAll;
            }
            else
            {
                words = Resources.NewUI_EnablingInternetAll;
            }
            MessageBox.Show(words, ThemeProvider.GetTheme().NameShort, MessageBoxButtons.OK);
            defaultRights.Internet = !defaultRights.Internet;
            // After the global change, each client row's cached rights are set to the same value
            // and redrawn, so rows do not show stale per-client access; a failing row is logged
            // and the others continue.
            SetClientInternetAccessAll(defaultRights.Internet); //Set all clients at once

            //Loop over clients to remove any old client access rules that would get in the way of our changes
            try
            {
                List<ClientStatusBox> clientBoxes = new List<ClientStatusBox>();

                foreach (ClientStatusBox controlUncast in reDrawP.GetReDraw().Controls)
                {
                    clientBoxes.Add(controlUncast);
                }
                foreach (ClientStatusBox controlUncast in reDrawP.GetReDrawRedundant().Controls)
                {
                    clientBoxes.Add(controlUncast);
                }
                foreach (ClientStatusBox box in clientBoxes)
                {
                    try
                    {
                        ((IxledorNOWClientData)box.GetView().Tag).accessRights.Internet = defaultRights.Internet;
                        box.GetView().ReinitializeRow();
                    }
                    catch (Exception ex1)
                    {
                        log.Error(StringLookup.Get(1249646705), ex1);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249646705), ex);
            }

            // The checkbox is brought back in line with the flipped default and a report is filed.
            showInternetAccess(defaultRights.Internet);
            CrashReporter.ReportDebug();
        }
    }

    private void securityLabel_DoubleClick(object sender, EventArgs e)
    {
        securityBox.Open = !securityBox.Open;
    }

    private void connectedCountLabel_DoubleClick(object sender, EventArgs e)
    {
        connectedBox.Open = !connectedBox.Open;
    }

    private void disconnectedCountLabel_DoubleClick(object sender, EventArgs e)
    {
        disconnectedBox.Open = !disconnectedBox.Open;
    }

    private void clients_Resize(object sender, EventArgs e)
    {
        UpdateClientScrollBar();
    }

    private void UpdateClientScrollBar()
    {
        // Shows the bar when clientsTable fits within clientsScrollPanel, hides it when the table
        // is taller, then lays the panel out again.
        if (clientsTable.Height > clientsScrollPanel.Height)
        {
            clientsScrollBar.Visible = false;
        }
        else
        {
            clientsScrollBar.Visible = true;
        }

        clientsScrollPanel.PerformLayout();
    }

    private void securityLabel_MouseEnter(object sender, EventArgs e)
    {
        // The scroll panel takes focus only when nothing in the clients tab already has it.
        if (clientsTab.ActiveControl == null)
        {
            clientsScrollPanel.Focus();
        }
    }

    private void clients_MouseEnter(object sender, EventArgs e)
    {
        if (clientsTab.ActiveControl == null)
        {
            clientsScrollPanel.Focus();
        }
    }

    private void newsLogo_Click(object sender, EventArgs e)
    {
        // The URL is built from lookup strings, the site host and the product name.
        Commands.LaunchUrl(StringLookup.Get(1249654066) + AppInfoProvider.GetAppInfo().SiteHost + StringLookup.Get(1249649327) + AppInfoProvider.GetAppInfo().ProductName + StringLookup.Get(1249646625));
    }

    private void newsList_MouseLeave(object sender, EventArgs e)
    {
        // The list uses hover selection, so leaving the list clears the hovered row.
        newsList.SelectedItems.Clear();
        newsList.Refresh();
    }

    private void MainForm_Resize(object sender, EventArgs e)
    {
        UpdateClientScrollBar();
    }

    private void MainForm_DragEnter(object sender, DragEventArgs e)
    {
        // Dragging onto the form switches to the clients tab at index 1, whose connected and
        // security boxes expand on drag.
        if (tabStrip.GetSelectedIndex() != 1)
        {
            tabStrip.SelectTabIndex(1);
        }
    }

    private void adapters_ControlChanged(object sender, ControlEventArgs e)
    {
        // When the first box is added to the connected panel the count becomes 1, the panel is
        // shown and the no-clients label hidden; removing the last box reverses both.
        if (sender == (object)reDrawP.GetReDraw())
        {
            connectedCountLabel.Count = reDrawP.getObjectCount();
            if (reDrawP.getObjectCount() > 0)
            {
                reDrawP.GetReDraw().Visible = true;
                GetInstance().SetNoClientsVisible(false);
                return;
            }

            reDrawP.GetReDraw().Visible = false;
            GetInstance().SetNoClientsVisible(true);
            return;
        }

        if (sender == (object)reDrawP.GetReDrawRedundant())
        {
            // With no disconnected clients the expander button is disabled, so the empty box
            // cannot be opened.
            disconnectedCountLabel.Count = reDrawP.getRedundantObjectCount();

            if (disconnectedCountLabel.Count == 0)
            {
                disconnectedBox.DisableBttnExpander();
                return;
            }

            disconnectedBox.EnableBttnExpander();
        }
    }

    internal void ReloadLayout()
    {
        // From another thread the call is posted with BeginInvoke and dropped when no handle
        // exists.
        if (InvokeRequired)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new UiActionHandler(ReloadLayout));
            }
            return;
        }

        // Theme, settings layout and overall layout are reapplied inside one suspended layout so
        // the form redraws once.
        SuspendLayout();

        try
        {
            setTheme();
            settingsUI.RefreshSettings();
            ArrangeLayout();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249646637), ex);
        }

        ResumeLayout();
    }

    internal void ShowTutorialIfNeeded()
    {
        // The overlay is shown only when SetManualMode returns true; otherwise the decision is
        // just logged.
        if (settingsUI.SetManualMode())
        {
            log.Debug(StringLookup.Get(1249646605));
            tutorialOverlay.ShowOverlay();
            return;
        }

        log.Debug(StringLookup.Get(1249667045));
    }

    private void CopyDataClipboard(object sender, EventArgs e)
    {
        try
        {
            // The clipboard call can fail, for example when another process holds the clipboard;
            // the failure is logged.
            Clipboard.SetText(DataClipboard.Text);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249666987), ex);
        }
    }

    private void showPasswordToggle(object sender, EventArgs e)
    {
        // The toggle is saved immediately, then applied to both the status panel and the settings
        // panel.
        UIOptionsStore.GetOptions().showPassword = !UIOptionsStore.GetOptions().showPassword;
        UIOptionsStore.SaveCurrentOptions();
        UpdatePasswordDisplay(UIOptionsStore.GetOptions().showPassword);
        this.settingsUI.SetPasswordVisible(UIOptionsStore.GetOptions().showPassword);
    }

    // Set the show-hide state of password
    public void UpdatePasswordDisplay(bool expand)
    {
        // Does nothing while the show/hide link is hidden, which UpdateStatusPanel arranges for
        // every case except a mobile hotspot with encryption.
        if (showPassword.Visible)
        {
            if (expand)
            {
                DataClipboard.Text = ClientState.data.password;
                DataClipboard.Visible = true;
                showPassword.Text = Resources.NewUI_Hide;
                return;
            }

            DataClipboard.Text = StringLookup.Get(1249666966);
            DataClipboard.Visible = true;
            showPassword.Text = Resources.NewUI_Show;
        }
    }

    /// <summary>
    /// Release resources
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // Only the designer components container is released here; the base class disposes the
        // child controls.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The main table has five rows: row 0 for the menu added by the constructor, a one-pixel
    /// separator, the status table, the tab strip in the single stretching row, and the news area.
    /// A control has one parent, so connectedCountLabel and noClientsLabel, added to the security
    /// box first and the connected box second, end up in the connected box. MinimumSize 405×585
    /// overrides the smaller client size.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        ListViewGroup connectedGroup = new ListViewGroup(Resources.NewUI_ConnectedLabel, HorizontalAlignment.Left);
        ListViewGroup disconnectedGroup = new ListViewGroup(Resources.NewUI_DisconnectedLabel, HorizontalAlignment.Left);
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        this.mainTableLayout = new TableLayoutPanel();
        this.statusTable = new TableLayoutPanel();
        this.separatorTable = new TableLayoutPanel();
        this.statusTopLabel = new EmojiLabel();
        this.statusBottomLabel = new Label();
        this.statusPicture = new PictureBox();
        this.infoPicture = new PictureBox();
        this.refreshSettings = new PictureButton();
        this.passwordPanel = new FlowLayoutPanel();
        this.DataClipboard = new Label();
        this.showPassword = new Label();
        this.passwordIcon = new PictureBox();
        this.tabStrip = new TransparentPanel();
        this.settingsTab = new TabHost();
        this.settingsUI = new SettingsPanel();
        this.clientsTab = new TabHost();
        this.clientsLayout = new TableLayoutPanel();
        this.clientsScrollPanel = new SelectablePanel();
        this.clientsTable = new TableLayoutPanel();
        this.disconnectedBox = new ExpanderImageBox();
        this.disconnectedCountLabel = new CountDisplayLabel();
        this.connectedBox = new ExpanderImageBox();
        this.securityBox = new ExpanderImageBox();
        this.connectedCountLabel = new CountDisplayLabel();
        this.securityLabel = new Label();
        this.noClientsLabel = new Label();
        this.clientsScrollBar = new VScrollBar();
        this.tabPainter = new TabPainter();
        this.newsTable = new TableLayoutPanel();
        this.newsPanel = new Panel();
        this.newsLogo = new PictureBox();
        this.newsList = new ListView();
        this.newsColumn = new ColumnHeader();
        this.newsContextMenu = new ContextMenuStrip(this.components);
        this.openNewsMenuItem = new ToolStripMenuItem();
        this.newsImageList = new ImageList(this.components);
        this.extraMenuItem = new ToolStripMenuItem();
        this.toolTip1 = new ToolTip(this.components);
        this.mainTableLayout.SuspendLayout();
        this.separatorTable.SuspendLayout();
        this.statusTable.SuspendLayout();
        ((ISupportInitialize)this.statusPicture).BeginInit();
        ((ISupportInitialize)this.infoPicture).BeginInit();
        ((ISupportInitialize)this.refreshSettings).BeginInit();
        this.passwordPanel.SuspendLayout();
        ((ISupportInitialize)this.passwordIcon).BeginInit();
        this.tabStrip.SuspendLayout();
        this.settingsTab.SuspendLayout();
        this.clientsTab.SuspendLayout();
        this.clientsLayout.SuspendLayout();
        this.clientsScrollPanel.SuspendLayout();
        this.clientsTable.SuspendLayout();
        this.disconnectedBox.Panel1.SuspendLayout();
        this.connectedBox.Panel1.SuspendLayout();
        this.connectedBox.Panel2.SuspendLayout();
        this.securityBox.Panel1.SuspendLayout();
        this.securityBox.Panel2.SuspendLayout();
        this.newsTable.SuspendLayout();
        this.newsPanel.SuspendLayout();
        ((ISupportInitialize)this.newsLogo).BeginInit();
        this.newsContextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // mainTableLayout
        // 
        this.mainTableLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.mainTableLayout.BackColor = Color.Transparent;
        this.mainTableLayout.ColumnCount = 1;
        this.mainTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.mainTableLayout.Controls.Add(this.separatorTable, 0, 1);
        this.mainTableLayout.Controls.Add(this.statusTable, 0, 2);
        this.mainTableLayout.Controls.Add(this.tabStrip, 0, 3);
        this.mainTableLayout.Controls.Add(this.newsTable, 0, 4);
        this.mainTableLayout.Dock = DockStyle.Fill;
        this.mainTableLayout.ForeColor = Color.Transparent;
        this.mainTableLayout.Location = new Point(0, 0);
        this.mainTableLayout.Name = StringLookup.Get(1249656670);
        this.mainTableLayout.RowCount = 5;
        this.mainTableLayout.RowStyles.Add(new RowStyle());
        this.mainTableLayout.RowStyles.Add(new RowStyle());
        this.mainTableLayout.RowStyles.Add(new RowStyle());
        this.mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.mainTableLayout.RowStyles.Add(new RowStyle());
        this.mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        this.mainTableLayout.Size = new Size(291, 582);
        this.mainTableLayout.TabIndex = 0;
        // 
        // separatorTable
        // 
        this.separatorTable.AutoSize = false;
        this.separatorTable.BackColor = Color.White;
        this.separatorTable.ColumnCount = 1;
        this.separatorTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.separatorTable.Dock = DockStyle.Fill;
        this.separatorTable.ForeColor = SystemColors.ControlLight;
        this.separatorTable.Location = new Point(0, 0);
        this.separatorTable.Margin = new Padding(0);
        this.separatorTable.Name = StringLookup.Get(1249666917);
        this.separatorTable.Padding = new Padding(0, 0, 0, 0);
        this.separatorTable.RowCount = 1;
        this.separatorTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
        this.separatorTable.Size = new Size(291, 1);
        this.separatorTable.TabIndex = 0;
        // 
        // statusTable
        // 
        this.statusTable.AutoSize = true;
        this.statusTable.BackColor = Color.White;
        this.statusTable.ColumnCount = 5;
        this.statusTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5F));
        this.statusTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22F));
        this.statusTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
        this.statusTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.statusTable.ColumnStyles.Add(new ColumnStyle());
        this.statusTable.Controls.Add(this.statusTopLabel, 2, 0);
        this.statusTable.Controls.Add(this.statusBottomLabel, 2, 2);
        this.statusTable.Controls.Add(this.statusPicture, 1, 0);
        this.statusTable.Controls.Add(this.infoPicture, 1, 2);
        this.statusTable.Controls.Add(this.refreshSettings, 4, 0);
        this.statusTable.Controls.Add(this.passwordPanel, 2, 1);
        this.statusTable.Controls.Add(this.passwordIcon, 1, 1);
        this.statusTable.Dock = DockStyle.Top;
        this.statusTable.ForeColor = SystemColors.ControlLight;
        this.statusTable.Location = new Point(0, 0);
        this.statusTable.Margin = new Padding(0);
        this.statusTable.Name = StringLookup.Get(1249656579);
        this.statusTable.Padding = new Padding(0, 5, 0, 5);
        this.statusTable.RowCount = 3;
        this.statusTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.statusTable.RowStyles.Add(new RowStyle());
        this.statusTable.RowStyles.Add(new RowStyle());
        this.statusTable.Size = new Size(291, 82);
        this.statusTable.TabIndex = 0;
        // 
        // statusTopLabel
        // 
        this.statusTopLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.statusTopLabel.AutoEllipsis = true;
        this.statusTopLabel.AutoSize = true;
        this.statusTable.SetColumnSpan(this.statusTopLabel, 2);
        this.statusTopLabel.Font = new Font(Fonts.DefaultFont, 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statusTopLabel.ForeColor = Color.Black;
        this.statusTopLabel.Location = new Point(30, 13);
        this.statusTopLabel.Name = StringLookup.Get(1249666943);
        this.statusTopLabel.Size = new Size(234, 15);
        this.statusTopLabel.TabIndex = 1;
        this.statusTopLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.statusTopLabel.UseMnemonic = false;
        // 
        // statusBottomLabel
        // 
        this.statusBottomLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.statusBottomLabel.AutoSize = true;
        this.statusTable.SetColumnSpan(this.statusBottomLabel, 3);
        this.statusBottomLabel.Font = new Font(Fonts.DefaultFont, 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statusBottomLabel.ForeColor = Color.Black;
        this.statusBottomLabel.Location = new Point(30, 61);
        this.statusBottomLabel.Name = StringLookup.Get(1249666898);
        this.statusBottomLabel.Size = new Size(258, 15);
        this.statusBottomLabel.TabIndex = 3;
        this.statusBottomLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.statusBottomLabel.UseMnemonic = false;
        // 
        // statusPicture
        // 
        this.statusPicture.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.statusPicture.Location = new Point(8, 12);
        this.statusPicture.Margin = new Padding(3, 0, 3, 0);
        this.statusPicture.Name = StringLookup.Get(1249666852);
        this.statusPicture.Size = new Size(16, 16);
        this.statusPicture.SizeMode = PictureBoxSizeMode.Zoom;
        this.statusPicture.TabIndex = 9;
        this.statusPicture.TabStop = false;
        // 
        // infoPicture
        // 
        this.infoPicture.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.infoPicture.Location = new Point(8, 61);
        this.infoPicture.Margin = new Padding(3, 0, 3, 0);
        this.infoPicture.Name = StringLookup.Get(1249666872);
        this.infoPicture.Size = new Size(16, 16);
        this.infoPicture.SizeMode = PictureBoxSizeMode.Zoom;
        this.infoPicture.TabIndex = 10;
        this.infoPicture.TabStop = false;
        // 
        // refreshSettings
        // 
        this.refreshSettings.ActiveImage = null;
        this.refreshSettings.Anchor = AnchorStyles.None;
        this.refreshSettings.DisabledImage = null;
        this.refreshSettings.HoverImage = null;
        this.refreshSettings.Location = new Point(267, 12);
        this.refreshSettings.Margin = new Padding(0, 0, 8, 0);
        this.refreshSettings.Name = StringLookup.Get(1249666835);
        this.refreshSettings.PressedImage = null;
        this.refreshSettings.RestImage = null;
        this.refreshSettings.Size = new Size(16, 16);
        this.refreshSettings.SizeMode = PictureBoxSizeMode.Zoom;
        this.refreshSettings.TabIndex = 7;
        this.refreshSettings.TabStop = false;
        this.refreshSettings.UseNativeDraw = false;
        this.refreshSettings.Click += new EventHandler(this.refreshSettings_Click);
        // 
        // passwordPanel
        // 
        this.passwordPanel.AutoSize = true;
        this.statusTable.SetColumnSpan(this.passwordPanel, 3);
        this.passwordPanel.Controls.Add(this.DataClipboard);
        this.passwordPanel.Controls.Add(this.showPassword);
        this.passwordPanel.Dock = DockStyle.Left;
        this.passwordPanel.Location = new Point(30, 39);
        this.passwordPanel.Name = StringLookup.Get(1249666785);
        this.passwordPanel.Size = new Size(103, 19);
        this.passwordPanel.TabIndex = 13;
        // 
        // DataClipboard
        // 
        this.DataClipboard.AutoSize = true;
        this.DataClipboard.Cursor = Cursors.Hand;
        this.DataClipboard.Dock = DockStyle.Left;
        this.DataClipboard.Font = new Font(Fonts.DefaultFont, 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.DataClipboard.ForeColor = Color.Black;
        this.DataClipboard.Location = new Point(3, 0);
        this.DataClipboard.Name = StringLookup.Get(1249666815);
        this.DataClipboard.Size = new Size(64, 19);
        this.DataClipboard.TabIndex = 12;
        this.DataClipboard.Text = string.Empty;
        this.DataClipboard.TextAlign = ContentAlignment.MiddleLeft;
        this.DataClipboard.Click += new EventHandler(this.CopyDataClipboard);
        this.DataClipboard.UseMnemonic = false;
        // 
        // showPassword
        // 
        this.showPassword.AutoSize = true;
        this.showPassword.Cursor = Cursors.Hand;
        this.showPassword.Font = new Font(Fonts.DefaultFont, 9F, FontStyle.Underline, GraphicsUnit.Point, (byte)0);
        this.showPassword.ForeColor = Color.Blue;
        this.showPassword.Location = new Point(70, 2);
        this.showPassword.Margin = new Padding(0, 2, 0, 2);
        this.showPassword.Name = StringLookup.Get(1249666765);
        this.showPassword.Size = new Size(33, 15);
        this.showPassword.TabIndex = 11;
        this.showPassword.Text = Resources.NewUI_Hide;
        this.showPassword.TextAlign = ContentAlignment.MiddleLeft;
        this.showPassword.Click += new EventHandler(this.showPasswordToggle);
        // 
        // passwordIcon
        // 
        this.passwordIcon.Location = new Point(8, 39);
        this.passwordIcon.Name = StringLookup.Get(1249666721);
        this.passwordIcon.Size = new Size(16, 16);
        this.passwordIcon.SizeMode = PictureBoxSizeMode.Zoom;
        this.passwordIcon.TabIndex = 14;
        this.passwordIcon.TabStop = false;
        // 
        // tabStrip
        // 
        this.tabStrip.SetTabActiveBackgroundColor(Color.WhiteSmoke);
        this.tabStrip.BackColor = Color.White;
        this.tabStrip.SetTabActiveFontColor(Color.FromArgb(0, 153, 255));
        this.tabStrip.Controls.Add(this.settingsTab);
        this.tabStrip.Controls.Add(this.clientsTab);
        this.tabStrip.Dock = DockStyle.Fill;
        this.tabStrip.Font = new Font(Fonts.DefaultFont, 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.tabStrip.SetHotTrackIndex(-1);
        this.tabStrip.SetImageList(null);
        this.tabStrip.SetTabInactiveBackgroundColor(Color.FromArgb(195, 213, 221));
        this.tabStrip.Location = new Point(0, 82);
        this.tabStrip.SetMaxTabRows(1);
        this.tabStrip.Name = StringLookup.Get(1249666740);
        this.tabStrip.SetTabStyle(TabStyle.Flat);
        this.tabStrip.SelectTabIndex(0);
        this.tabStrip.SelectTab(this.settingsTab);
        this.tabStrip.Size = new Size(291, 444);
        this.tabStrip.SetSelectedTabFont(new Font(Fonts.DefaultFont, 9F, FontStyle.Bold));
        this.tabStrip.SetSelectedTabFontColor(Color.Black);
        this.tabStrip.SetTabBackgroundColor(Color.White);
        this.tabStrip.SetTabDock(DockStyle.Top);
        this.tabStrip.SetTabRenderer(this.tabPainter);
        this.tabStrip.SetTabFont(new Font(Fonts.DefaultFont, 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0));
        this.tabStrip.SetTabFontColor(Color.Black);
        this.tabStrip.TabIndex = 1;
        this.tabStrip.SetTabPadding(new Padding(4, 3, 5, 1));
        this.tabStrip.Text = StringLookup.Get(1249666740);
        this.tabStrip.SelectedIndexChanged += new EventHandler(this.tabStrip_SelectedIndexChanged);
        // 
        // settingsTab
        // 
        this.settingsTab.AutoScroll = true;
        this.settingsTab.Controls.Add(this.settingsUI);
        this.settingsTab.Dock = DockStyle.Fill;
        this.settingsTab.SetSelectedIndex(-1);
        this.settingsTab.Location = new Point(2, 26);
        this.settingsTab.Margin = new Padding(0);
        this.settingsTab.Name = StringLookup.Get(1249666696);
        this.settingsTab.Size = new Size(287, 416);
        this.settingsTab.TabIndex = 0;
        this.settingsTab.Text = Resources.NewUI_Settings;
        // 
        // settingsUI
        // 
        this.settingsUI.Dock = DockStyle.Fill;
        this.settingsUI.ForeColor = Color.Black;
        this.settingsUI.Location = new Point(0, 0);
        this.settingsUI.Name = StringLookup.Get(1249666658);
        this.settingsUI.Size = new Size(287, 416);
        this.settingsUI.TabIndex = 0;
        // 
        // clientsTab
        // 
        this.clientsTab.Controls.Add(this.clientsLayout);
        this.clientsTab.Dock = DockStyle.Fill;
        this.clientsTab.SetSelectedIndex(-1);
        this.clientsTab.Location = new Point(2, 26);
        this.clientsTab.Margin = new Padding(0);
        this.clientsTab.Name = StringLookup.Get(1249666678);
        this.clientsTab.Size = new Size(287, 321);
        this.clientsTab.TabIndex = 1;
        this.clientsTab.Text = Resources.NewUI_Clients;
        this.clientsTab.MouseEnter += new EventHandler(this.clients_MouseEnter);
        // 
        // clientsLayout
        // 
        this.clientsLayout.ColumnCount = 1;
        this.clientsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.clientsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        this.clientsLayout.Controls.Add(this.clientsScrollPanel, 0, 0);
        this.clientsLayout.Dock = DockStyle.Fill;
        this.clientsLayout.Location = new Point(0, 0);
        this.clientsLayout.Name = StringLookup.Get(1249666635);
        this.clientsLayout.RowCount = 2;
        this.clientsLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.clientsLayout.RowStyles.Add(new RowStyle());
        this.clientsLayout.Size = new Size(287, 321);
        this.clientsLayout.TabIndex = 0;
        this.clientsLayout.MouseEnter += new EventHandler(this.clients_MouseEnter);
        // 
        // clientsScrollPanel
        // 
        this.clientsScrollPanel.AutoScroll = true;
        this.clientsScrollPanel.Controls.Add(this.clientsTable);
        this.clientsScrollPanel.Controls.Add(this.clientsScrollBar);
        this.clientsScrollPanel.Dock = DockStyle.Fill;
        this.clientsScrollPanel.Location = new Point(0, 0);
        this.clientsScrollPanel.Margin = new Padding(0);
        this.clientsScrollPanel.Name = StringLookup.Get(1249666653);
        this.clientsScrollPanel.Size = new Size(287, 321);
        this.clientsScrollPanel.TabIndex = 0;
        this.clientsScrollPanel.TabStop = true;
        this.clientsScrollPanel.MouseEnter += new EventHandler(this.clients_MouseEnter);
        this.clientsScrollPanel.Resize += new EventHandler(this.clients_Resize);
        // 
        // clientsTable
        // 
        this.clientsTable.AutoSize = true;
        this.clientsTable.ColumnCount = 1;
        this.clientsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.clientsTable.Controls.Add(this.disconnectedBox, 0, 2);
        this.clientsTable.Controls.Add(this.connectedBox, 0, 1);
        this.clientsTable.Controls.Add(this.securityBox, 0, 0);
        this.clientsTable.Dock = DockStyle.Top;
        this.clientsTable.Location = new Point(0, 0);
        this.clientsTable.Margin = new Padding(0);
        this.clientsTable.Name = StringLookup.Get(1249666617);
        this.clientsTable.RowCount = 3;
        this.clientsTable.RowStyles.Add(new RowStyle());
        this.clientsTable.RowStyles.Add(new RowStyle());
        this.clientsTable.RowStyles.Add(new RowStyle());
        this.clientsTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        this.clientsTable.Size = new Size(269, 119);
        this.clientsTable.TabIndex = 1;
        this.clientsTable.MouseEnter += new EventHandler(this.clients_MouseEnter);
        this.clientsTable.Resize += new EventHandler(this.clients_Resize);
        // 
        // disconnectedBox
        // 
        this.disconnectedBox.AutoSize = true;
        this.disconnectedBox.BackColor = Color.White;
        this.disconnectedBox.BackgroundImageLayout = ImageLayout.None;
        this.disconnectedBox.BGColor = Color.White;
        this.disconnectedBox.BorderColor = Color.White;
        this.disconnectedBox.Dock = DockStyle.Top;
        this.disconnectedBox.ExpandOnDrag = false;
        this.disconnectedBox.ForeColor = Color.Black;
        this.disconnectedBox.HeaderBorderColor = Color.White;
        this.disconnectedBox.HeaderHeight = 30;
        this.disconnectedBox.Location = new Point(0, 80);
        this.disconnectedBox.Margin = new Padding(0, 0, 0, 5);
        this.disconnectedBox.Name = StringLookup.Get(1249666576);
        this.disconnectedBox.Open = false;
        this.disconnectedBox.Panel1.AllowDrop = true;
        this.disconnectedBox.Panel1.BackColor = Color.White;
        this.disconnectedBox.Panel1.Controls.Add(this.disconnectedCountLabel);
        this.disconnectedBox.Panel1.Dock = DockStyle.Fill;
        this.disconnectedBox.Panel1.Location = new Point(0, 0);
        this.disconnectedBox.Panel1.Margin = new Padding(0);
        this.disconnectedBox.Panel1.Name = StringLookup.Get(1249666546);
        this.disconnectedBox.Panel1.Size = new Size(229, 32);
        this.disconnectedBox.Panel1.TabIndex = 2;
        this.disconnectedBox.Panel2.AutoSize = true;
        this.disconnectedBox.Panel2.BackColor = Color.White;
        this.disconnectedBox.Panel2.Dock = DockStyle.Fill;
        this.disconnectedBox.Panel2.Location = new Point(0, 0);
        this.disconnectedBox.Panel2.Margin = new Padding(0);
        this.disconnectedBox.Panel2.Name = StringLookup.Get(1249666496);
        this.disconnectedBox.Panel2.Padding = new Padding(0, 0, 0, 5);
        this.disconnectedBox.Panel2.Size = new Size(289, 1);
        this.disconnectedBox.Panel2.TabIndex = 3;
        this.disconnectedBox.Size = new Size(269, 34);
        this.disconnectedBox.TabIndex = 2;
        this.toolTip1.SetToolTip(this.disconnectedBox, Resources.NewUI_ClietsTooltip);
        this.disconnectedBox.MouseEnter += new EventHandler(this.clients_MouseEnter);
        // 
        // disconnectedCountLabel
        // 
        this.disconnectedCountLabel.BackColor = Color.White;
        this.disconnectedCountLabel.Count = 0;
        this.disconnectedCountLabel.Dock = DockStyle.Fill;
        this.disconnectedCountLabel.Font = new Font(Fonts.DefaultHeaderFont, 10F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.disconnectedCountLabel.ForeColor = Color.Black;
        this.disconnectedCountLabel.Location = new Point(0, 0);
        this.disconnectedCountLabel.Margin = new Padding(0);
        this.disconnectedCountLabel.Name = StringLookup.Get(1249666518);
        this.disconnectedCountLabel.Size = new Size(229, 32);
        this.disconnectedCountLabel.TabIndex = 2;
        this.disconnectedCountLabel.Text = Resources.NewUI_DisconnectedLabel;
        this.disconnectedCountLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.toolTip1.SetToolTip(this.disconnectedCountLabel, Resources.NewUI_DisconnectedClientsTooltip);
        this.disconnectedCountLabel.DoubleClick += new EventHandler(this.disconnectedCountLabel_DoubleClick);
        this.disconnectedCountLabel.MouseEnter += new EventHandler(this.clients_MouseEnter);
        // 
        // securityBox
        // 
        this.securityBox.AutoSize = true;
        this.securityBox.BackColor = Color.White;
        this.securityBox.BGColor = Color.White;
        this.securityBox.BorderColor = Color.White;
        this.securityBox.Dock = DockStyle.Top;
        this.securityBox.ExpandOnDrag = true;
        this.securityBox.HeaderBorderColor = Color.White;
        this.securityBox.HeaderHeight = 30;
        this.securityBox.Location = new Point(0, 2);
        this.securityBox.Margin = new Padding(0, 2, 0, 5);
        this.securityBox.Name = StringLookup.Get(1249666483);
        this.securityBox.Open = false;
        this.securityBox.Panel1.AllowDrop = true;
        this.securityBox.Panel1.BackColor = Color.White;
        this.securityBox.Panel1.Controls.Add(this.connectedCountLabel);
        this.securityBox.Panel1.Dock = DockStyle.Fill;
        this.securityBox.Panel1.Location = new Point(0, 0);
        this.securityBox.Panel1.Margin = new Padding(0);
        this.securityBox.Panel1.Name = StringLookup.Get(1249666546);
        this.securityBox.Panel1.Size = new Size(229, 32);
        this.securityBox.Panel1.TabIndex = 2;
        this.securityBox.Panel2.AutoSize = true;
        this.securityBox.Panel2.BackColor = Color.White;
        this.securityBox.Panel2.Controls.Add(this.noClientsLabel);
        this.securityBox.Panel2.Dock = DockStyle.Fill;
        this.securityBox.Panel2.Location = new Point(0, 62);
        this.securityBox.Panel2.Margin = new Padding(0);
        this.securityBox.Panel2.Name = StringLookup.Get(1249666496);
        this.securityBox.Panel2.Padding = new Padding(0, 0, 0, 5);
        this.securityBox.Panel2.Size = new Size(269, 52);
        this.securityBox.Panel2.TabIndex = 3;
        this.securityBox.Size = new Size(269, 34);
        this.securityBox.TabIndex = 4;
        this.toolTip1.SetToolTip(this.securityBox, Resources.SecurityPanel_Tooltip);
        // 
        // connectedBox
        // 
        this.connectedBox.AutoSize = true;
        this.connectedBox.BackColor = Color.White;
        this.connectedBox.BGColor = Color.White;
        this.connectedBox.BorderColor = Color.White;
        this.connectedBox.Dock = DockStyle.Top;
        this.connectedBox.ExpandOnDrag = true;
        this.connectedBox.HeaderBorderColor = Color.White;
        this.connectedBox.HeaderHeight = 30;
        this.connectedBox.Location = new Point(0, 2);
        this.connectedBox.Margin = new Padding(0, 2, 0, 5);
        this.connectedBox.Name = StringLookup.Get(1249666441);
        this.connectedBox.Open = false;
        this.connectedBox.Panel1.AllowDrop = true;
        this.connectedBox.Panel1.BackColor = Color.White;
        this.connectedBox.Panel1.Controls.Add(this.connectedCountLabel);
        this.connectedBox.Panel1.Dock = DockStyle.Fill;
        this.connectedBox.Panel1.Location = new Point(0, 0);
        this.connectedBox.Panel1.Margin = new Padding(0);
        this.connectedBox.Panel1.Name = StringLookup.Get(1249666546);
        this.connectedBox.Panel1.Size = new Size(229, 32);
        this.connectedBox.Panel1.TabIndex = 2;
        this.connectedBox.Panel2.AutoSize = true;
        this.connectedBox.Panel2.BackColor = Color.White;
        this.connectedBox.Panel2.Controls.Add(this.noClientsLabel);
        this.connectedBox.Panel2.Dock = DockStyle.Fill;
        this.connectedBox.Panel2.Location = new Point(0, 62);
        this.connectedBox.Panel2.Margin = new Padding(0);
        this.connectedBox.Panel2.Name = StringLookup.Get(1249666496);
        this.connectedBox.Panel2.Padding = new Padding(0, 0, 0, 5);
        this.connectedBox.Panel2.Size = new Size(269, 52);
        this.connectedBox.Panel2.TabIndex = 3;
        this.connectedBox.Size = new Size(269, 34);
        this.connectedBox.TabIndex = 4;
        this.toolTip1.SetToolTip(this.connectedBox, Resources.NewUI_ClietsTooltip);
        // 
        // connectedCountLabel
        // 
        this.connectedCountLabel.BackColor = Color.White;
        this.connectedCountLabel.Count = 0;
        this.connectedCountLabel.Dock = DockStyle.Fill;
        this.connectedCountLabel.Font = new Font(Fonts.DefaultHeaderFont, 10F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.connectedCountLabel.ForeColor = Color.Black;
        this.connectedCountLabel.Location = new Point(0, 0);
        this.connectedCountLabel.Margin = new Padding(0);
        this.connectedCountLabel.Name = StringLookup.Get(1249666404);
        this.connectedCountLabel.Size = new Size(229, 32);
        this.connectedCountLabel.TabIndex = 1;
        this.connectedCountLabel.Text = Resources.NewUI_ConnectedLabel;
        this.connectedCountLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.toolTip1.SetToolTip(this.connectedCountLabel, Resources.NewUI_ClietsTooltip);
        this.connectedCountLabel.DoubleClick += new EventHandler(this.connectedCountLabel_DoubleClick);
        this.connectedCountLabel.MouseEnter += new EventHandler(this.clients_MouseEnter);
        // 
        // securityLabel
        // 
        this.securityLabel.BackColor = Color.White;
        this.securityLabel.Dock = DockStyle.Fill;
        this.securityLabel.Font = new Font(Fonts.DefaultHeaderFont, 10F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.securityLabel.ForeColor = Color.Black;
        this.securityLabel.Location = new Point(0, 0);
        this.securityLabel.Margin = new Padding(0);
        this.securityLabel.Name = StringLookup.Get(1249666370);
        this.securityLabel.Size = new Size(229, 32);
        this.securityLabel.TabIndex = 1;
        this.securityLabel.Text = Resources.SecurityPanel_Title;
        this.securityLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.toolTip1.SetToolTip(this.securityLabel, Resources.SecurityPanel_Tooltip);
        this.securityLabel.DoubleClick += new EventHandler(this.securityLabel_DoubleClick);
        this.securityLabel.MouseEnter += new EventHandler(this.securityLabel_MouseEnter);
        this.securityBox.Panel1.Controls.Add(this.securityLabel);
        // 
        // noClientsLabel
        // 
        this.noClientsLabel.AutoSize = true;
        this.noClientsLabel.BackColor = Color.White;
        this.noClientsLabel.Dock = DockStyle.Top;
        this.noClientsLabel.ForeColor = Color.Black;
        this.noClientsLabel.Location = new Point(0, 0);
        this.noClientsLabel.Margin = new Padding(0);
        this.noClientsLabel.MinimumSize = new Size(265, 0);
        this.noClientsLabel.Name = StringLookup.Get(1249666391);
        this.noClientsLabel.Padding = new Padding(10, 5, 10, 5);
        this.noClientsLabel.Size = new Size(265, 24);
        this.noClientsLabel.TabIndex = 0;
        this.noClientsLabel.Text = Resources.NewUI_NoClients;
        this.noClientsLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // clientsScrollBar
        // 
        this.clientsScrollBar.Dock = DockStyle.Right;
        this.clientsScrollBar.Enabled = false;
        this.clientsScrollBar.Location = new Point(269, 0);
        this.clientsScrollBar.Name = StringLookup.Get(1249666345);
        this.clientsScrollBar.Size = new Size(18, 321);
        this.clientsScrollBar.TabIndex = 1;
        // 
        // newsTable
        // 
        this.newsTable.ColumnCount = 3;
        this.newsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        this.newsTable.ColumnStyles.Add(new ColumnStyle());
        this.newsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        this.newsTable.Controls.Add(this.newsPanel, 1, 1);
        this.newsTable.Dock = DockStyle.Fill;
        this.newsTable.Location = new Point(3, 529);
        this.newsTable.Name = StringLookup.Get(1249666307);
        this.newsTable.RowCount = 3;
        this.newsTable.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this.newsTable.RowStyles.Add(new RowStyle());
        this.newsTable.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this.newsTable.Size = new Size(285, 50);
        this.newsTable.TabIndex = 4;
        // 
        // newsPanel
        // 
        this.newsPanel.Anchor = AnchorStyles.Bottom;
        this.newsPanel.BackColor = Color.FromArgb(238, 238, 238);
        this.newsPanel.Controls.Add(this.newsLogo);
        this.newsPanel.Controls.Add(this.newsList);
        this.newsPanel.Location = new Point(1, 0);
        this.newsPanel.Margin = new Padding(4, 3, 4, 3);
        this.newsPanel.MaximumSize = new Size(283, 51);
        this.newsPanel.Name = StringLookup.Get(1249666323);
        this.newsPanel.Size = new Size(283, 51);
        this.newsPanel.TabIndex = 3;
        // 
        // newsLogo
        // 
        this.newsLogo.BackColor = Color.Transparent;
        this.newsLogo.Cursor = Cursors.Hand;
        this.newsLogo.Dock = DockStyle.Right;
        this.newsLogo.Location = new Point(241, 0);
        this.newsLogo.Margin = new Padding(0);
        this.newsLogo.Name = StringLookup.Get(1249666275);
        this.newsLogo.Size = new Size(42, 51);
        this.newsLogo.SizeMode = PictureBoxSizeMode.CenterImage;
        this.newsLogo.TabIndex = 0;
        this.newsLogo.TabStop = false;
        this.toolTip1.SetToolTip(this.newsLogo, StringLookup.Get(1249666289));
        this.newsLogo.Click += new EventHandler(this.newsLogo_Click);
        // 
        // newsList
        // 
        this.newsList.Activation = ItemActivation.OneClick;
        this.newsList.BackColor = Color.FromArgb(238, 238, 238);
        this.newsList.BorderStyle = BorderStyle.None;
        this.newsList.Columns.AddRange(new ColumnHeader[] { this.newsColumn });
        this.newsList.ContextMenuStrip = this.newsContextMenu;
        this.newsList.Font = new Font(Fonts.DefaultFont, 8F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        connectedGroup.Header = Resources.NewUI_ConnectedLabel;
        connectedGroup.Name = StringLookup.Get(1249666266);
        connectedGroup.Tag = StringLookup.Get(1249666227);
        disconnectedGroup.Header = Resources.NewUI_DisconnectedLabel;
        disconnectedGroup.Name = StringLookup.Get(1249666179);
        disconnectedGroup.Tag = StringLookup.Get(1249666207);
        this.newsList.Groups.AddRange(new ListViewGroup[] { connectedGroup, disconnectedGroup });
        this.newsList.HeaderStyle = ColumnHeaderStyle.None;
        this.newsList.HideSelection = false;
        this.newsList.HoverSelection = true;
        this.newsList.LabelWrap = false;
        this.newsList.Location = new Point(0, 0);
        this.newsList.Margin = new Padding(0);
        this.newsList.MultiSelect = false;
        this.newsList.Name = StringLookup.Get(1249666162);
        this.newsList.Scrollable = false;
        this.newsList.ShowGroups = false;
        this.newsList.ShowItemToolTips = true;
        this.newsList.Size = new Size(241, 51);
        this.newsList.TabIndex = 0;
        this.toolTip1.SetToolTip(this.newsList, Resources.NewUI_NewsTooltip);
        this.newsList.UseCompatibleStateImageBehavior = false;
        this.newsList.View = View.Details;
        this.newsList.ItemActivate += new EventHandler(this.newsList_ItemActivate);
        this.newsList.MouseLeave += new EventHandler(this.newsList_MouseLeave);
        // 
        // newsColumn
        // 
        this.newsColumn.Text = StringLookup.Get(1249656072);
        this.newsColumn.Width = 291;
        // 
        // newsContextMenu
        // 
        this.newsContextMenu.Items.AddRange(new ToolStripItem[] { this.openNewsMenuItem });
        this.newsContextMenu.Name = StringLookup.Get(1249666173);
        this.newsContextMenu.Size = new Size(127, 26);
        this.newsContextMenu.Opening += new CancelEventHandler(this.newsCM_Opening);
        // 
        // openNewsMenuItem
        // 
        this.openNewsMenuItem.Name = StringLookup.Get(1249666131);
        this.openNewsMenuItem.Size = new Size(126, 22);
        this.openNewsMenuItem.Text = StringLookup.Get(1249666085);
        this.openNewsMenuItem.Click += new EventHandler(this.launchWebPage2);
        // 
        // newsImageList
        // 
        this.newsImageList.ImageStream = (ImageListStreamer)resources.GetObject(StringLookup.Get(1249666110));
        this.newsImageList.TransparentColor = Color.Transparent;
        this.newsImageList.Images.SetKeyName(0, StringLookup.Get(1249666075));
        // 
        // extraMenuItem
        // 
        this.extraMenuItem.Name = StringLookup.Get(1249666026);
        this.extraMenuItem.Size = new Size(109, 22);
        this.extraMenuItem.Text = StringLookup.Get(1249665991);
        // 
        // toolTip1
        // 
        this.toolTip1.IsBalloon = true;
        this.toolTip1.ShowAlways = true;
        // 
        // MainForm
        // 
        this.AllowDrop = true;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.FromArgb(0, 153, 255);
        this.ClientSize = new Size(291, 582);
        this.Controls.Add(this.mainTableLayout);
        this.DoubleBuffered = true;
        this.MinimumSize = new Size(405, 585);
        this.Name = StringLookup.Get(1249666003);
        this.StartPosition = FormStartPosition.Manual;
        this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        this.FormClosed += new FormClosedEventHandler(this.CatchClose);
        this.ResizeEnd += new EventHandler(this.MainForm_ResizeEnd);
        this.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
        this.Resize += new EventHandler(this.MainForm_Resize);
        this.mainTableLayout.ResumeLayout(false);
        this.mainTableLayout.PerformLayout();
        this.separatorTable.ResumeLayout(false);
        this.separatorTable.PerformLayout();
        this.statusTable.ResumeLayout(false);
        this.statusTable.PerformLayout();
        ((ISupportInitialize)this.statusPicture).EndInit();
        ((ISupportInitialize)this.infoPicture).EndInit();
        ((ISupportInitialize)this.refreshSettings).EndInit();
        this.passwordPanel.ResumeLayout(false);
        this.passwordPanel.PerformLayout();
        ((ISupportInitialize)this.passwordIcon).EndInit();
        this.tabStrip.ResumeLayout(false);
        this.settingsTab.ResumeLayout(false);
        this.clientsTab.ResumeLayout(false);
        this.clientsLayout.ResumeLayout(false);
        this.clientsScrollPanel.ResumeLayout(false);
        this.clientsScrollPanel.PerformLayout();
        this.clientsTable.ResumeLayout(false);
        this.clientsTable.PerformLayout();
        this.disconnectedBox.Panel1.ResumeLayout(false);
        this.connectedBox.Panel1.ResumeLayout(false);
        this.connectedBox.Panel2.ResumeLayout(false);
        this.connectedBox.Panel2.PerformLayout();
        this.securityBox.Panel1.ResumeLayout(false);
        this.securityBox.Panel2.ResumeLayout(false);
        this.securityBox.Panel2.PerformLayout();
        this.newsTable.ResumeLayout(false);
        this.newsPanel.ResumeLayout(false);
        ((ISupportInitialize)this.newsLogo).EndInit();
        this.newsContextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    internal static void RefreshInstance()
    {
        // Does nothing before any form has been constructed.
        if (_myUiForm != null)
        {
            _myUiForm.updateAllAdapters();
        }
    }

    private void updateAllAdapters()
    {
        // Every client row in both panels is rebuilt under the shared adapter lock.
        using (new SmartLock(StringLookup.Get(1249666015), ReDraw.lockAdapter, 5000))
        {
            foreach (object controlUncast in reDrawP.GetReDraw().Controls)
            {
                ((ClientStatusBox)controlUncast).GetView().ReinitializeRow();
            }
            foreach (object controlUncast in reDrawP.GetReDrawRedundant().Controls)
            {
                ((ClientStatusBox)controlUncast).GetView().ReinitializeRow();
            }
        }
    }

    internal ClientAccessRights GetDefaultClientAccess()
    {
        IxledorWCFClient client = null;

        // Each call is a service round trip; a failure returns a freshly constructed
        // ClientAccessRights instead of throwing.
        try
        {
            client = new IxledorWCFClient();
            return client.GetDefaultClientAccessRights();
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }

        return new ClientAccessRights();
    }

    internal bool QueryAdBlocking()
    {
        IxledorWCFClient client = null;

        // Asks the service directly rather than reading the cached flag; any failure reads as
        // false.
        try
        {
            client = new IxledorWCFClient();
            return client.IsAdBlocking();
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }

        return false;
    }

    internal void SetClientLocalAccessAll(bool localAccessEnabled)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            client.SetClientAccessLocalAll(localAccessEnabled);
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal void SetAdBlocking(bool adblock)
    {
        IxledorWCFClient client = null;

        try
        {
            // Unlike the public setters, the cache is updated only after the service call returns,
            // so a failed call leaves the old value in place.
            client = new IxledorWCFClient();
            client.SetAdBlocking(adblock);
            StoreAdBlocking(adblock);
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    internal void SetClientInternetAccessAll(bool internetAccessEnabled)
    {
        IxledorWCFClient client = null;

        try
        {
            client = new IxledorWCFClient();
            client.SetClientAccessInternetAll(internetAccessEnabled);
        }
        catch (Exception)
        {
        }
        finally
        {
            CloseClient(client);
        }
    }

    private void checkOfInet(object sender, EventArgs e)
    {
        // Compares the checkbox with the cached flag, not with the service, and changes the
        // service without a confirmation message.
        bool adBlockEnabled = settingsUI.ClientsCheckBox.Checked;

        if (adBlockEnabled != GetAdBlockStatus())
        {
            try
            {
                SetAdBlocking(adBlockEnabled);
                CrashReporter.ReportBool(adBlockEnabled);
            }
            catch (Exception)
            {
            }
        }
    }

    private void checkOfLocal(object sender, EventArgs e)
    {
        // Mirrors OnInternetAccessToggled for local access: confirm, flip the default, push it to
        // all clients, update each row, then sync the checkbox.
        if (GetDefaultClientAccess().Local != settingsUI.NameCheckBox.Checked)
        {
            ClientAccessRights defaultRights = GetDefaultClientAccess();
            string words;
            if (defaultRights.Local)
            {
                words = Resources.NewUI_LocalAccessDisable;
            }
            else
            {
                words = Resources.NewUI_LocalAccessEnable;
            }
            MessageBox.Show(words, ThemeProvider.GetTheme().NameShort, MessageBoxButtons.OK);
            defaultRights.Local = !defaultRights.Local;
            SetClientLocalAccessAll(defaultRights.Local); //Set all clients at once

            //Loop over clients to remove any old client access rules that would get in the way of our changes
            try
            {
                List<ClientStatusBox> clientBoxes = new List<ClientStatusBox>();

                foreach (ClientStatusBox controlUncast in reDrawP.GetReDraw().Controls)
                {
                    clientBoxes.Add(controlUncast);
                }
                foreach (ClientStatusBox controlUncast in reDrawP.GetReDrawRedundant().Controls)
                {
                    clientBoxes.Add(controlUncast);
                }
                foreach (ClientStatusBox box in clientBoxes)
                {
                    try
                    {
                        ((IxledorNOWClientData)box.GetView().Tag).accessRights.Local = defaultRights.Local;
                        box.GetView().ReinitializeRow();
                    }
                    catch (Exception ex1)
                    {
                        log.Error(StringLookup.Get(1249646705), ex1);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249646705), ex);
            }

            showLocalAccess(defaultRights.Local);
            CrashReporter.ReportInfo();
        }
    }

    private void showInternetAccess(bool enableInternet)
    {
        // Writes the checkbox only when it differs from the value passed in.
        if (enableInternet != settingsUI.PasswordCheckBox.Checked)
        {
            settingsUI.PasswordCheckBox.Checked = enableInternet;
        }
    }

    private void showLocalAccess(bool enableLocal)
    {
        if (enableLocal != settingsUI.NameCheckBox.Checked)
        {
            // The checkbox is set from a fresh service query, not from the argument, so a failed
            // query puts the default object's value into the box.
            settingsUI.NameCheckBox.Checked = GetDefaultClientAccess().Local;
        }
    }

    internal void SetNoClientsVisible(bool visible)
    {
        // Called by adapters_ControlChanged as the connected panel gains or loses its last box.
        noClientsLabel.Visible = visible;
    }

    internal int GetClientCount()
    {
        return reDrawP.getObjectCount();
    }

    private void FetchNews()
    {
        // Returns without starting a thread or stamping LastNewsFetch when the theme hides
        // banners.
        if (!ThemeProvider.GetTheme().ShowBanners)
        {
            return;
        }

        try
        {
            Thread newsThread = new Thread(new ThreadStart(DownloadNews));
            newsThread.Name = StringLookup.Get(1249665921) + newsThread.ManagedThreadId;
            newsThread.IsBackground = true;
            newsThread.Start();
            // The stamp is taken at thread start, before the download finishes.
            LastNewsFetch = DateTime.Now;
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665940), ex);
        }
    }

    private void DownloadNews()
    {
        try
        {
            string urlModifier = ThemeProvider.GetTheme().URLModifier;

            // The URL joins lookup strings with the news host, product name and version, plus the
            // theme's modifier when it is not empty; the request times out after 10 seconds.
            WebRequest hwRequest = WebRequest.Create(StringLookup.Get(1249654066) + AppInfoProvider.GetAppInfo().NewsHost + StringLookup.Get(1249649327) + AppInfoProvider.GetAppInfo().ProductName + StringLookup.Get(1249651927) + AppInfoProvider.GetAppInfo().Version + (string.IsNullOrEmpty(urlModifier) ? string.Empty : StringLookup.Get(1249665914) + urlModifier));
            hwRequest.Timeout = 10000;

            HttpWebResponse hwResponse = (HttpWebResponse)hwRequest.GetResponse();
            Stream smRespStream = hwResponse.GetResponseStream();
            StreamReader strmReader = new StreamReader(smRespStream);
            string content = strmReader.ReadToEnd();
            strmReader.Close();
            smRespStream.Close();
            hwResponse.Close();

            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs and entities in the feed are not fetched.
            document.XmlResolver = null;
            document.LoadXml(content);

            // GetElementsByTagName matches elements at any depth, so nested items are collected
            // too.
            XmlNodeList itemNodes = document.GetElementsByTagName(StringLookup.Get(1249665860));
            XmlNodeList taggedNodes = document.GetElementsByTagName(newsTagPrefix);

            List<ListDataWrapper> items = new List<ListDataWrapper>();

            // Regular items fill three fields from their children: the title into item.name and
            // the description and link into the nested wrapper; children with other names are
            // ignored.
            foreach (XmlNode itemNode in itemNodes)
            {
                ListDataWrapper item = new ListDataWrapper();
                item.data = new ListDataWrapper();

                foreach (XmlNode child in itemNode.ChildNodes)
                {
                    if (child.Name.Equals(StringLookup.Get(1249665875)))
                    {
                        item.name = child.InnerText;
                    }
                    else if (child.Name.Equals(StringLookup.Get(1249665887)))
                    {
                        ((ListDataWrapper)item.data).name = child.InnerText;
                    }
                    else if (child.Name.Equals(StringLookup.Get(1249665837)))
                    {
                        ((ListDataWrapper)item.data).data = child.InnerText;
                    }
                }

                items.Add(item);
            }

            // Tagged items get the prefix in front of their name and a plain string in data, so
            // ShowNewsItems must skip them before casting data.
            foreach (XmlNode taggedNode in taggedNodes)
            {
                ListDataWrapper item = new ListDataWrapper();
                item.data = new ListDataWrapper();

                foreach (XmlNode child in taggedNode.ChildNodes)
                {
                    if (child.Name.Equals(StringLookup.Get(1249653013)))
                    {
                        item.name = newsTagPrefix + child.InnerText;
                    }
                    else if (child.Name.Equals(StringLookup.Get(1249665848)))
                    {
                        item.data = child.InnerText;
                    }
                }

                items.Add(item);
            }

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new NewsListHandler(ShowNewsItems), new object[] { items });
            }
        }
        catch (Exception ex)
        {
            // Any failure in download, parsing or posting falls back to the cache file, whose own
            // failure is logged separately.
            log.Error(StringLookup.Get(1249665796), ex);

            try
            {
                LoadCachedNews();
            }
            catch (Exception ex2)
            {
                log.Error(StringLookup.Get(1249665782), ex2);
            }
        }
    }

    private void LoadCachedNews()
    {
        if (!ThemeProvider.GetTheme().ShowBanners)
        {
            return;
        }

        try
        {
            string path = Directories.Cache(BuildInfo.CacheFolder) + StringLookup.Get(1249665740);

            // When no cache file exists the list is left as it is.
            if (File.Exists(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ListDataWrapper>));
                TextReader reader = new StreamReader(path);
                log.Debug(StringLookup.Get(1249665756));
                List<ListDataWrapper> items = (List<ListDataWrapper>)serializer.Deserialize(reader);
                reader.Close();

                // The deserialized list goes through the same ShowNewsItems path as a download,
                // which writes it back to the cache.
                if (items != null && this.IsHandleCreated && !this.IsDisposed)
                {
                    this.BeginInvoke(new NewsListHandler(ShowNewsItems), new object[] { items });
                }
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665722), ex);
        }
    }

    private string WrapText(string text, int lineLength)
    {
        // Text shorter than lineLength comes back unchanged; otherwise every word gets a trailing
        // space. For "aaa bbb ccc" and lineLength 5 the result is "aaa ", newline, "bbb ",
        // newline, "ccc ". A word longer than lineLength stays whole on its own line.
        if (lineLength > text.Length)
        {
            return text;
        }

        string[] words = text.Split(new char[] { ' ' });
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int currentLength = 0;

        foreach (string word in words)
        {
            if (currentLength + word.Length > lineLength)
            {
                builder.Append(Environment.NewLine);
                currentLength = 0;
            }

            builder.Append(word);
            builder.Append(' ');
            currentLength = currentLength + word.Length + 1;
        }

        return builder.ToString();
    }

    private void ShowNewsItems(List<ListDataWrapper> items)
    {
        if (!ThemeProvider.GetTheme().ShowBanners)
        {
            return;
        }

        try
        {
            int shown = 0;
            int maxItems = newsItemLimit;

            // The list is rebuilt from scratch with a bold header row first, whose Tag holds the
            // site URL.
            newsList.Items.Clear();

            ListViewItem header = new ListViewItem(new string[] { StringLookup.Get(1249665679) });
            header.ForeColor = ThemeProvider.GetTheme().ColorNewsHeader;
            header.Font = new Font(Fonts.DefaultFont, 9F, FontStyle.Bold);
            header.Tag = StringLookup.Get(1249654066) + AppInfoProvider.GetAppInfo().SiteHost + StringLookup.Get(1249649327) + AppInfoProvider.GetAppInfo().ProductName + StringLookup.Get(1249665639);
            newsList.Items.Add(header);

            foreach (ListDataWrapper entry in items)
            {
                string title = entry.name;

                // Only untagged entries count toward the limit. With five regular and one tagged
                // entry, the header and two entries are shown while all six are cached. An entry
                // whose name is null makes StartsWith throw; the outer catch logs it, the rows
                // added so far stay, and the cache is not rewritten.
                if (!title.StartsWith(newsTagPrefix) && shown < maxItems)
                {
                    ListViewItem item = new ListViewItem(new string[] { title });
                    item.ForeColor = ThemeProvider.GetTheme().ColorNewsFont;
                    item.Font = new Font(Fonts.DefaultFont, 8F);
                    string description = ((ListDataWrapper)entry.data).name;
                    // Descriptions are wrapped at 60 characters for the hover tooltip, and the
                    // link in Tag is what a click opens.
                    item.ToolTipText = WrapText(description, 60);
                    item.Tag = ((ListDataWrapper)entry.data).data;
                    newsList.Items.Add(item);
                    shown++;
                }
            }

            try
            {
                // The full item list, tagged entries and those beyond the limit included, is
                // written to the cache, creating the folder first when needed.
                XmlSerializer serializer = new XmlSerializer(typeof(List<ListDataWrapper>));

                if (!Directory.Exists(Directories.Cache(BuildInfo.CacheFolder)))
                {
                    Directory.CreateDirectory(Directories.Cache(BuildInfo.CacheFolder));
                }

                TextWriter writer = new StreamWriter(Directories.Cache(BuildInfo.CacheFolder) + StringLookup.Get(1249665740));
                serializer.Serialize(writer, items);
                writer.Close();

                FileFunctions.SetAccessAll(Directories.Cache(BuildInfo.CacheFolder) + StringLookup.Get(1249665740), false);
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249665648), ex);
            }

            // The list height is recalculated for the new rows.
            RefreshAdapters();
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665616), ex);
        }
    }

    public ServiceState GetServiceState()
    {
        return serviceState;
    }

    public void SetServiceState(ServiceState state)
    {
        // The equality test runs on the calling thread before any marshalling, so repeating the
        // current state is cheap.
        if (state == serviceState)
        {
            return;
        }

        if (InvokeRequired)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                // Invoke is synchronous, so the caller continues only after the controls reflect
                // the new state; without a handle the change is dropped and the field keeps its
                // old value.
                this.Invoke(new UiActionHandler(() => ApplyServiceStateChange(state)));
            }
        }
        else
        {
            ApplyServiceStateChange(state);
        }
    }

    private void ApplyServiceStateChange(ServiceState state)
    {
        log.Debug(StringLookup.Get(1249665574) + state);

        // The field is written first so settingsUI and UpdateStatusPanel read the new state.
        serviceState = state;
        settingsUI.ApplyServiceState(serviceState);

        switch (serviceState)
        {
            case ServiceState.Starting:
            case ServiceState.Stopping:
            case ServiceState.Initializing:
            case ServiceState.Restarting:
            case ServiceState.Refreshing:
                // Transitional states show the animated refresh image; settled states show the
                // resting image; ServiceDown also disables the button, since a refresh could not
                // reach the service.
                refreshSettings.Enabled = true;
                refreshSettings.Image = refreshSettings.ActiveImage;
                refreshSettings.UseNativeDraw = true;
                break;
            case ServiceState.Disabled:
            case ServiceState.Enabled:
            case ServiceState.Update:
            case ServiceState.Paused:
                refreshSettings.Enabled = true;
                refreshSettings.Image = refreshSettings.RestImage;
                refreshSettings.UseNativeDraw = false;
                break;
            case ServiceState.ServiceDown:
                refreshSettings.Enabled = false;
                refreshSettings.Image = refreshSettings.RestImage;
                refreshSettings.UseNativeDraw = false;
                break;
        }

        privacyStatus.SetState(serviceState);

        // Only these states change the label tooltips; other states keep whatever was set before.
        switch (serviceState)
        {
            case ServiceState.Paused:
                toolTip1.SetToolTip(statusBottomLabel, string.Format(Resources.NewUI_State_Paused, theme.NameShort));
                toolTip1.SetToolTip(statusTopLabel, string.Format(Resources.NewUI_State_Paused, theme.NameShort));
                break;
            case ServiceState.Disabled:
            case ServiceState.Initializing:
            case ServiceState.ServiceDown:
                toolTip1.SetToolTip(statusBottomLabel, string.Empty);
                toolTip1.SetToolTip(statusTopLabel, string.Empty);
                break;
        }

        // The empty-list text tells the user why no clients appear: disabled, waiting or paused.
        switch (serviceState)
        {
            case ServiceState.Disabled:
            case ServiceState.Initializing:
            case ServiceState.ServiceDown:
                noClientsLabel.Text = Resources.NewUI_Logo_DisabledTooltip;
                break;
            case ServiceState.Starting:
            case ServiceState.Stopping:
            case ServiceState.Enabled:
            case ServiceState.Update:
            case ServiceState.Restarting:
            case ServiceState.Refreshing:
                noClientsLabel.Text = Resources.NewUI_Logo_WaitingTooltip;
                break;
            case ServiceState.Paused:
                noClientsLabel.Text = Resources.NewUI_Logo_PausedTooltip;
                break;
        }

        UpdateStatusPanel();
    }

    private bool GetUpstreamHasInternet()
    {
        return upstreamHasInternet;
    }

    private void SetUpstreamHasInternet(bool hasInternet)
    {
        // The field is written on the calling thread before the redraw is marshalled, so
        // UpdateStatusPanel reads the new value; an unchanged value causes no redraw.
        if (hasInternet != upstreamHasInternet)
        {
            upstreamHasInternet = hasInternet;

            if (InvokeRequired)
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new UiActionHandler(UpdateStatusPanel));
                }
            }
            else
            {
                UpdateStatusPanel();
            }
        }
    }

    public IxledorInfo GetConnectionInfo()
    {
        return ConnectionInfo;
    }

    public void SetIxledorInfo(IxledorInfo info)
    {
        bool changed = false;
        bool changedCounters = false;

        // When either side is null the incoming object replaces the cached one and everything
        // counts as changed, including the adapter index, which is −1 without an upstream
        // interface.
        if (info == null || ConnectionInfo == null)
        {
            ConnectionInfo = info;

            UpdateInternetConnectionStatus();
            changed = true;
            changedCounters = true;

            if (ConnectionInfo == null || ConnectionInfo.upstreamInterface == null)
            {
                privacyStatus.SetAdapterIndex(-1);
            }
            else
            {
                privacyStatus.SetAdapterIndex((int)ConnectionInfo.upstreamInterface.Index);
            }
        }
        else
        {
            // Otherwise values are merged into the existing object. A null on either side counts
            // as a change and copies the incoming value, so a null hostName from the service
            // overwrites the cached one.
            if (info.hostName == null || ConnectionInfo.hostName == null || !ConnectionInfo.hostName.Equals(info.hostName))
            {
                ConnectionInfo.hostName = info.hostName;
                changed = true;
            }

            if (info.ip == null || ConnectionInfo.ip == null || !ConnectionInfo.ip.Equals(info.ip))
            {
                ConnectionInfo.ip = info.ip;
                changed = true;
            }

            if (ConnectionInfo.upTime != info.upTime)
            {
                ConnectionInfo.upTime = info.upTime;
                changed = true;
            }

            // The upstream interface is replaced as a whole when either side is null or its Guid,
            // Name, Ip or Mac differs, and the internet flag and adapter index are then refreshed
            // from it.
            if (info.upstreamInterface == null || ConnectionInfo.upstreamInterface == null
                || Comparators.isSingleNull(ConnectionInfo.upstreamInterface.Guid, info.upstreamInterface.Guid)
                || !ConnectionInfo.upstreamInterface.Guid.Equals(info.upstreamInterface.Guid)
                || Comparators.isSingleNull(ConnectionInfo.upstreamInterface.Name, info.upstreamInterface.Name)
                || (ConnectionInfo.upstreamInterface.Name != null
                    && !ConnectionInfo.upstreamInterface.Name.Equals(info.upstreamInterface.Name))
                || Comparators.isSingleNull(ConnectionInfo.upstreamInterface.Ip, info.upstreamInterface.Ip)
                || (ConnectionInfo.upstreamInterface.Ip != null
                    && !ConnectionInfo.upstreamInterface.Ip.Equals(info.upstreamInterface.Ip))
                || Comparators.isSingleNull(ConnectionInfo.upstreamInterface.Mac, info.upstreamInterface.Mac)
                || (ConnectionInfo.upstreamInterface.Mac != null
                    && !ConnectionInfo.upstreamInterface.Mac.Equals(info.upstreamInterface.Mac)))
            {
                ConnectionInfo.upstreamInterface = info.upstreamInterface;

                UpdateInternetConnectionStatus();

                if (ConnectionInfo == null || ConnectionInfo.upstreamInterface == null)
                {
                    privacyStatus.SetAdapterIndex(-1);
                }
                else
                {
                    privacyStatus.SetAdapterIndex((int)ConnectionInfo.upstreamInterface.Index);
                }

                changed = true;
            }

            if (ConnectionInfo.repeatedNetwork != info.repeatedNetwork)
            {
                ConnectionInfo.repeatedNetwork = info.repeatedNetwork;
                changed = true;
            }

            // The tracker counters only refresh the client menu's counts; they do not redraw the
            // status panel.
            if (ConnectionInfo.adblockTrackerBlocks != info.adblockTrackerBlocks)
            {
                ConnectionInfo.adblockTrackerBlocks = info.adblockTrackerBlocks;
                changedCounters = true;
            }

            if (ConnectionInfo.adblockTrackerBlocksAllTime != info.adblockTrackerBlocksAllTime)
            {
                ConnectionInfo.adblockTrackerBlocksAllTime = info.adblockTrackerBlocksAllTime;
                changedCounters = true;
            }
        }

        // For example, a pass where only upTime moved redraws the panel, while one where only the
        // tracker counts moved updates the menu alone.
        if (changed)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new UiActionHandler(UpdateStatusPanel));
                }
            }
            else
            {
                UpdateStatusPanel();
            }
        }

        if (changedCounters && ConnectionInfo != null)
        {
            clientListMenu.updatetrackerCount(ConnectionInfo.adblockTrackerBlocks, ConnectionInfo.adblockTrackerBlocksAllTime);
        }
    }

    public SharingStatus GetCurrentSharingStatus()
    {
        return ixledorStatus;
    }

    public void SetSharingStatus(SharingStatus status)
    {
        // SetIxledorStatus runs before the equality test, so the service state is re-derived on
        // every call even when the sharing status has not changed. That state also depends on
        // serviceConnected and the busy flag, which change on their own. The status panel is
        // redrawn only when the status itself changes.
        SetIxledorStatus(status);

        if (status == ixledorStatus)
        {
            return;
        }

        // The field is written before the redraw is marshalled so UpdateStatusPanel reads the new
        // status.
        ixledorStatus = status;

        if (InvokeRequired)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new UiActionHandler(UpdateStatusPanel));
            }
        }
        else
        {
            UpdateStatusPanel();
        }
    }

    private PausePolicy GetIxledorPausePolicy()
    {
        return ixledorPausePolicy;
    }

    private void StorePausePolicy(PausePolicy set)
    {
        // The comparison has no effect on the result; the field ends equal to the argument either
        // way, as in the stores below.
        if (ixledorPausePolicy != set)
            ixledorPausePolicy = set;
    }

    private bool GetIxledorEnableIPV4Forward()
    {
        return ixledorEnableIpv4Forward;
    }

    private void StoreEnableIpv4Forward(bool set)
    {
        if (ixledorEnableIpv4Forward != set)
            ixledorEnableIpv4Forward = set;
    }

    private PowerManagementState GetIxledorPowerManagement()
    {
        return ixledorPowerManagement;
    }

    private void StorePowerManagement(PowerManagementState set)
    {
        if (ixledorPowerManagement != set)
            ixledorPowerManagement = set;
    }

    private AdapterPowerManagementState GetIxledorAdapterPowerManagement()
    {
        return ixledorAdapterPowerManagement;
    }

    private void StoreAdapterPowerManagement(AdapterPowerManagementState set)
    {
        if (ixledorAdapterPowerManagement != set)
            ixledorAdapterPowerManagement = set;
    }

    private bool GetAllowWidi()
    {
        return widiUiIsEnabled;
    }

    private void StoreAllowWidi(bool set)
    {
        if (widiUiIsEnabled != set)
            widiUiIsEnabled = set;
    }

    private bool GetAdBlockStatus()
    {
        return ixledorAdBlocking;
    }

    private void StoreAdBlocking(bool set)
    {
        if (ixledorAdBlocking != set)
            ixledorAdBlocking = set;
        // The client menu's ad-blocker display is refreshed on every call, even when the value did
        // not change.
        clientListMenu.updateAdBlocker(ixledorAdBlocking);
    }

    private bool GetUpnpServer()
    {
        return upnpEnabled;
    }

    private void StoreUpnpServer(bool set)
    {
        if (upnpEnabled != set)
            upnpEnabled = set;
    }

    private string GetRange()
    {
        return ixledorRange;
    }

    private void StoreIPRange(string set)
    {
        if (ixledorRange != set)
            ixledorRange = set;
    }

    public void UpdateStatusPanel()
    {
        // Tell the tray what to do about a network change
        if (trayApp != null)
        {
            trayApp.OnStatusChanged(ixledorStatus, ClientState == null ? null : ClientState.data, GetUpstreamHasInternet(), reDrawP.getObjectCount());
        }

        try
        {
            // Initializing and ServiceDown have their own views; every other state, Refreshing and
            // Update included, falls to the sharing-status view below.
            switch (GetServiceState())
            {
                case ServiceState.Initializing:
                    statusTopLabel.Text = Resources.NewUI_Status_InitTop;
                    statusBottomLabel.Text = string.Empty;
                    statusPicture.Image = IconResources.GetInitIcon();
                    statusPicture.Image = IconResources.GetInitIcon();
                    toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_InitTooltip);
                    toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_InitTooltip);
                    infoPicture.Visible = false;
                    settingsUI.ShowLayoutPanel();
                    DataClipboard.Visible = false;
                    showPassword.Visible = false;
                    passwordIcon.Visible = false;
                    infoPicture.Visible = false;
                    statusBottomLabel.Visible = false;
                    break;
                case ServiceState.ServiceDown:
                    statusTopLabel.Text = Resources.NewUI_Status_ServiceDown;
                    statusBottomLabel.Text = string.Empty;
                    statusPicture.Image = IconResources.GetServiceDownIcon();
                    infoPicture.Visible = false;
                    toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_ServiceDownTooltip);
                    toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_ServiceDownTooltip);
                    settingsUI.ShowStatusLabel();
                    DataClipboard.Visible = false;
                    showPassword.Visible = false;
                    passwordIcon.Visible = false;
                    infoPicture.Visible = false;
                    statusBottomLabel.Visible = false;
                    break;
                default:
                    settingsUI.ShowLayoutPanel();

                    // A sharing status not listed here leaves the labels as they were.
                    switch (GetCurrentSharingStatus())
                    {
                        case SharingStatus.Stopped:
                            statusTopLabel.Text = Resources.NewUI_Status_Disabled;
                            statusBottomLabel.Text = string.Empty;
                            statusPicture.Image = IconResources.GetStopIcon();
                            infoPicture.Image = IconResources.GetClosedIcon();
                            toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_DisabledTooltip);
                            toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_DisabledTooltip);
                            DataClipboard.Visible = false;
                            showPassword.Visible = false;
                            passwordIcon.Visible = false;
                            infoPicture.Visible = false;
                            statusBottomLabel.Visible = false;
                            break;
                        case SharingStatus.Paused:
                            statusTopLabel.Text = Resources.NewUI_Status_PausedTop;
                            statusBottomLabel.Text = Resources.NewUI_Status_PausedBottom;
                            statusPicture.Image = IconResources.GetStopIcon();
                            infoPicture.Image = IconResources.GetClosedIcon();
                            toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_PausedTooltip);
                            toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_PausedTooltip);
                            DataClipboard.Visible = false;
                            showPassword.Visible = false;
                            passwordIcon.Visible = false;
                            infoPicture.Visible = false;
                            statusBottomLabel.Visible = false;
                            break;
                        case SharingStatus.On:
                            infoPicture.Visible = true;
                            statusBottomLabel.Visible = true;

                            // The top line depends on the access-point mode: the SSID for mobile
                            // hotspot and the default case, the repeated profile for repeating,
                            // and a tethered text for internet sharing, each with the client
                            // count.
                            if (ClientState != null && ClientState.data != null && ClientState.data.currentAPMode != null)
                            {
                                switch (ClientState.data.currentAPMode.mode)
                                {
                                    case SharingType.MobileHotspot:
                                        statusTopLabel.Text = string.Format(new PluralFormatProvider(), Resources.NewUI_Status_Running_SSID_With_Client_Count, ClientState.data.ssid, reDrawP.getObjectCount());

                                        // The password row appears only for a mobile hotspot that
                                        // is not open; when hidden, the row shows a fixed masked
                                        // string instead of the password.
                                        if (ClientState.data.currentAPMode.enc == EncryptionMethod.Open)
                                        {
                                            DataClipboard.Visible = false;
                                            showPassword.Visible = false;
                                            passwordIcon.Visible = false;
                                        }
                                        else
                                        {
                                            showPassword.Visible = true;
                                            passwordIcon.Visible = true;

                                            if (UIOptionsStore.GetOptions().showPassword)
                                            {
                                                DataClipboard.Visible = true;
                                                DataClipboard.Text = ClientState.data.password;
                                                toolTip1.SetToolTip(DataClipboard, Resources.NewUI_Status_CopyPassword);
                                                showPassword.Text = Resources.NewUI_Hide;
                                            }
                                            else
                                            {
                                                DataClipboard.Visible = true;
                                                DataClipboard.Text = StringLookup.Get(1249666966);
                                                showPassword.Text = Resources.NewUI_Show;
                                            }
                                        }
                                        break;
                                    case SharingType.InternetSharing:
                                        statusTopLabel.Text = string.Format(new PluralFormatProvider(), Resources.NewUI_Status_Running_Tethered_With_Client_Count, reDrawP.getObjectCount());
                                        DataClipboard.Visible = false;
                                        showPassword.Visible = false;
                                        passwordIcon.Visible = false;
                                        break;
                                    case SharingType.RepeatNetwork:
                                        statusTopLabel.Text = string.Format(new PluralFormatProvider(), Resources.NewUI_Status_Running_SSID_With_Client_Count, ClientState.data.repeatedProfile, reDrawP.getObjectCount());
                                        DataClipboard.Visible = false;
                                        showPassword.Visible = false;
                                        passwordIcon.Visible = false;
                                        break;
                                    default:
                                        statusTopLabel.Text = string.Format(new PluralFormatProvider(), Resources.NewUI_Status_Running_SSID_With_Client_Count, ClientState.data.ssid, reDrawP.getObjectCount());
                                        DataClipboard.Visible = false;
                                        showPassword.Visible = false;
                                        passwordIcon.Visible = false;
                                        break;
                                }
                            }
                            else
                            {
                                statusTopLabel.Text = Resources.NewUI_Status_Unknown;
                                DataClipboard.Visible = false;
                                showPassword.Visible = false;
                                passwordIcon.Visible = false;
                            }

                            // The bottom line prefers the repeated network, then bridging, then
                            // plain sharing, each naming the upstream adapter. The info icon shows
                            // low speed, working internet or no internet on that adapter; without
                            // an upstream adapter name it shows the no-sharing text.
                            if (GetConnectionInfo() != null && GetConnectionInfo().upstreamInterface != null && GetConnectionInfo().upstreamInterface.Name != null)
                            {
                                if (!string.IsNullOrWhiteSpace(GetConnectionInfo().repeatedNetwork))
                                {
                                    statusBottomLabel.Text = string.Format(Resources.NewUI_Status_Repeating_NetworkName, GetConnectionInfo().repeatedNetwork);
                                }
                                else if (ClientState != null && ClientState.data != null && ClientState.data.bridged)
                                {
                                    statusBottomLabel.Text = string.Format(Resources.NewUI_Status_Bridging, GetConnectionInfo().upstreamInterface.Name);
                                }
                                else
                                {
                                    statusBottomLabel.Text = string.Format(Resources.NewUI_Status_Sharing, GetConnectionInfo().upstreamInterface.Name);
                                }

                                if (GetUpstreamHasInternet())
                                {
                                    if (InterfaceHelper.IsLowSpeed(GetConnectionInfo().upstreamInterface))
                                    {
                                        infoPicture.Image = IconResources.GetDownloadSpeedIcon();
                                        toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_LowSpeed);
                                    }
                                    else
                                    {
                                        infoPicture.Image = IconResources.GetInternetIcon();
                                        toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_SharingWorkingInternet);
                                    }
                                }
                                else
                                {
                                    infoPicture.Image = IconResources.GetDownloadSpeedIcon();
                                    toolTip1.SetToolTip(infoPicture, string.Format(Resources.NewUI_Status_AdapterHasNoInet, GetConnectionInfo().upstreamInterface.Name));
                                }
                            }
                            else
                            {
                                statusBottomLabel.Text = Resources.SettingsPanel_NoInternetSharing;
                                infoPicture.Image = IconResources.GetIncompatibleIcon();
                                toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_NoInternetSharing);
                            }

                            // The status icon switches to connected once at least one client box
                            // exists.
                            if (reDrawP.getObjectCount() > 0)
                            {
                                statusPicture.Image = IconResources.GetConnectedIcon();
                                toolTip1.SetToolTip(statusPicture, string.Format(Resources.NewUI_Status_DevicesConnectedTooltip, reDrawP.getObjectCount()));
                            }
                            else
                            {
                                statusPicture.Image = IconResources.GetStopIcon();
                                toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_WaitingTooltip);
                            }
                            break;
                        case SharingStatus.Restarting:
                            statusTopLabel.Text = Resources.NewUI_Status_Restarting;
                            statusBottomLabel.Text = string.Empty;
                            statusPicture.Image = IconResources.GetStopIcon();
                            infoPicture.Image = IconResources.GetClosedIcon();
                            toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_Restarting);
                            toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_Restarting);
                            DataClipboard.Visible = false;
                            showPassword.Visible = false;
                            infoPicture.Visible = false;
                            statusBottomLabel.Visible = false;
                            passwordIcon.Visible = false;
                            break;
                        case SharingStatus.Starting:
                            statusTopLabel.Text = Resources.NewUI_Status_Starting;
                            statusBottomLabel.Text = string.Empty;
                            statusPicture.Image = IconResources.GetStopIcon();
                            infoPicture.Image = IconResources.GetClosedIcon();
                            toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_Starting);
                            toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_Starting);
                            DataClipboard.Visible = false;
                            showPassword.Visible = false;
                            infoPicture.Visible = false;
                            statusBottomLabel.Visible = false;
                            passwordIcon.Visible = false;
                            break;
                        case SharingStatus.Stopping:
                            statusTopLabel.Text = Resources.NewUI_Status_Stopping;
                            statusBottomLabel.Text = string.Empty;
                            statusPicture.Image = IconResources.GetStopIcon();
                            toolTip1.SetToolTip(statusPicture, Resources.NewUI_Status_Stopping);
                            toolTip1.SetToolTip(infoPicture, Resources.NewUI_Status_Stopping);
                            DataClipboard.Visible = false;
                            showPassword.Visible = false;
                            infoPicture.Visible = false;
                            statusBottomLabel.Visible = false;
                            passwordIcon.Visible = false;
                            break;
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665536), ex);
        }
    }

    internal void RefreshSettingsLayout()
    {
        if (settingsUI != null)
        {
            // Does nothing when the settings panel is absent.
            settingsUI.StartInBackground();
        }
    }

    public void SetIxledorStatus(SharingStatus status)
    {
        // From another thread the call is re-sent synchronously; invoke errors are logged and the
        // call returns.
        if (InvokeRequired)
        {
            try
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new SharingStatusHandler(SetIxledorStatus), new object[] { status });
                }
            }
            catch (Exception ex)
            {
                log.Error(StringLookup.Get(1249665511), ex);
            }
            return;
        }

        // While disconnected, the busy flag alone decides between Initializing and ServiceDown.
        if (!serviceConnected)
        {
            if (GetBusyFlag())
            {
                SetServiceState(ServiceState.Initializing);
                return;
            }

            SetServiceState(ServiceState.ServiceDown);
            return;
        }

        // Stopping, Starting and Restarting map to states of the same name and Stopped to
        // Disabled. Paused and On do not override an Update state, so Update stays until another
        // status arrives; unlisted statuses change nothing.
        switch (status)
        {
            case SharingStatus.Stopping:
                SetServiceState(ServiceState.Stopping);
                return;
            case SharingStatus.Starting:
                SetServiceState(ServiceState.Starting);
                return;
            case SharingStatus.Restarting:
                SetServiceState(ServiceState.Restarting);
                return;
            case SharingStatus.Stopped:
                SetServiceState(ServiceState.Disabled);
                return;
            case SharingStatus.Paused:
                if (GetServiceState() != ServiceState.Update)
                {
                    SetServiceState(ServiceState.Paused);
                }
                return;
            case SharingStatus.On:
                if (GetServiceState() != ServiceState.Update)
                {
                    SetServiceState(ServiceState.Enabled);
                }
                return;
        }
    }

    //this navigates to the news page
    private void showLoading()
    {
        try
        {
            // Runs on the thread Reload_Webpage starts; navigation errors are logged and dropped.
            newsBrowser.Navigate(targetUrl);
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665464), ex);
        }
    }

    private void CheckFilterDriver()
    {
        bool driverMissing = false;

        try
        {
            // The driver counts as missing when its registry key is absent, when the driver cannot
            // be opened or reports not loaded and the command run from the install folder exits
            // with 0, or when its service is not loaded. Any exception also counts as missing.
            if (!Ixledor.Library.Registry.KeyExists(Microsoft.Win32.RegistryHive.LocalMachine, StringLookup.Get(1249665434) + Ndisapi.NDISRD_DRIVER_NAME))
            {
                driverMissing = true;
            }
            else
            {
                IntPtr driverHandle = Ndisapi.OpenFilterDriver(Ndisapi.NDISRD_DRIVER_NAME);

                if (driverHandle == IntPtr.Zero || !Ndisapi.IsDriverLoaded(driverHandle))
                {
                    string output = null;
                    int exitCode = Commands.ExecuteCommand(StringLookup.Get(1249665347), ref output, Directories.Install(BuildInfo.CacheFolder), 0, true);
                    // The exit code and output are logged in every case; only exit code 0 marks
                    // the driver missing, and any other code leaves the flag unset.
                    log.Error(string.Concat(new object[] { StringLookup.Get(1249665373), exitCode, StringLookup.Get(1249665330), output == null ? string.Empty : output }));

                    if (exitCode == 0)
                    {
                        driverMissing = true;
                    }
                }
                else if (!Driver.IsLoaded(Ndisapi.NDISRD_SERVICE_NAME))
                {
                    driverMissing = true;
                }

                // The handle is closed whenever it was opened, whichever branch ran.
                if (driverHandle != IntPtr.Zero)
                {
                    Ndisapi.CloseFilterDriver(driverHandle);
                }
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249665289), ex);
            driverMissing = true;
        }

        // OnFilterDriverMissing is posted to the UI thread only when the check judged the driver
        // missing and the form still has a handle.
        if (driverMissing && this.IsHandleCreated && !this.IsDisposed)
        {
            this.BeginInvoke(new UiActionHandler(OnFilterDriverMissing));
        }
    }

    private void ShowClientsTab()
    {
        // Switches only away from the settings tab, so a plugin tab the user picked stays
        // selected.
        if (tabStrip.GetSelectedTab() == settingsTab)
        {
            tabStrip.SelectTab(clientsTab);
        }
    }

    private void ShowSettingsTab()
    {
        if (tabStrip.GetSelectedTab() != settingsTab)
        {
            tabStrip.SelectTab(settingsTab);
        }
    }

    public delegate void ShowWindowHandler();

    public delegate void ActionHandler();

    public delegate void TabSelectHandler(string name, bool show);

    /// <summary>
    /// Stopped shares the value 0 with Disabled, so both names are the same state and a switch can
    /// list only one of them; 0 is also the default of an unset field.
    /// </summary>
    public enum ServiceState : int
    {
        Disabled = 0,
        Stopped = Disabled,
        Starting = 1,
        Stopping = 2,
        Enabled = 3,
        Initializing = 4,
        ServiceDown = 5,
        Update = 6,
        Restarting = 7,
        /// <summary>
        /// Set by RefreshFromService so the refresh button spins while a manual refresh runs.
        /// </summary>
        Refreshing = 8,
        Paused = 9,
    }

    private delegate void VisibilityHandler(bool value);

    private delegate void UiActionHandler();

    private delegate void NewsListHandler(List<ListDataWrapper> items);

    private delegate void SharingStatusHandler(SharingStatus status);
}
