/*
 * Shows whether the current internet connection looks secure or exposed, together with its public
 * IP and location, and keeps this up to date in the background. Callers choose an adapter through
 * SetAdapterIndex and SetState, which post a pending index into forcedAdapter; a background loop
 * takes that request, runs UpdateAdapterInfo and retries failures. UpdateAdapterInfo classifies
 * the adapter, then asks a web service for IP and location over a request bound to that adapter's
 * address, caching exposed results for ten minutes per adapter and gateway. The worker writes
 * isSecure, ip and city under LockObject, and RefreshView moves drawing onto the UI thread, where
 * the icon and labels are rebuilt from those fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using Ixledor.Library.Network.Adapter;
using Ixledor.Library.Threading;
using Ixledor.LibTongue.Properties;
using log4net;
using SimpleJson;

public sealed class PrivacyStatusControl : UserControl
{
    private static readonly log4net.ILog Logger;
    /// <summary>
    /// Address of the status service queried by UpdateAdapterInfo.
    /// </summary>
    private static readonly string Url;
    /// <summary>
    /// Guards isSecure, ip and city, which the worker thread writes and the UI thread reads while
    /// drawing.
    /// </summary>
    private static readonly object LockObject;
    /// <summary>
    /// Shared by all instances: maps an adapter GUID joined with its gateway to the fetch time, IP
    /// and location of a result. Only exposed results are stored.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Tuple<System.DateTime, string, string>> CachedResults;
    /// <summary>
    /// Entries younger than this many minutes are reused; older ones are removed when next looked
    /// up.
    /// </summary>
    private static int CachedResultExpirationMinutes;
    private string ip = string.Empty;
    private string city = string.Empty;
    /// <summary>
    /// Null while unknown, which hides the status labels; true or false once the adapter has been
    /// classified.
    /// </summary>
    private bool? isSecure;
    /// <summary>
    /// Last state passed to SetState; adapter requests are queued only while it is Enabled.
    /// </summary>
    private MainForm.ServiceState lastHotspotStatus = MainForm.ServiceState.ServiceDown;
    /// <summary>
    /// Adapter remembered from SetAdapterIndex so SetState can queue it when the service becomes
    /// Enabled; -1 means none. The worker resets it to -1 after a success or after giving up.
    /// </summary>
    private int lastIndex = -1;
    /// <summary>
    /// Guards forcedAdapter, including the worker's check before it re-queues a retry.
    /// </summary>
    private object lastIndexLockObject = new object();
    /// <summary>
    /// Pending request for the worker: null means nothing to do, a negative index means choose the
    /// adapter by route. A newer request overwrites one not yet taken.
    /// </summary>
    private int? forcedAdapter;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel16;
    private Ixledor.UiElements.EmojiControls.EmojiPictureBox emojiPictureBox1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel15;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel17;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label ipValueLabel;
    private System.Windows.Forms.Label ipStatusLabel;
    private System.Windows.Forms.Label locationSeparatorLabel;
    private System.Windows.Forms.Label locationValueLabel;
    private System.Windows.Forms.Label locationStatusLabel;
    private System.Windows.Forms.Label getSecuredLabel;
    static PrivacyStatusControl()
    {
        Logger = log4net.LogManager.GetLogger(typeof(PrivacyStatusControl));
        Url = StringLookup.Get(1249668694);
        LockObject = new object();
        CachedResultExpirationMinutes = 10;
        CachedResults = new System.Collections.Generic.Dictionary<string, System.Tuple<System.DateTime, string, string>>();
    }
    /// <summary>
    /// Draws the initial unknown state, then starts the background worker that does every network
    /// lookup; a failure to start it is only logged.
    /// </summary>
    public PrivacyStatusControl()
    {
        InitializeComponent();
        // Made now, on the UI thread: the worker's RefreshView then sees that it must hand the
        // drawing to this thread, instead of drawing (and making the handle) on its own.
        CreateHandle();
        RefreshView();
        try
        {
            new System.Threading.Thread(PrivacyThread) { IsBackground = true, Name = StringLookup.Get(1249668665) }.Start();
        }
        catch (System.Exception e)
        {
            Logger.Error(StringLookup.Get(1249668621), e);
        }
    }
    /// <summary>
    /// Callable from any thread. Off the UI thread it posts itself once a handle exists; before
    /// that it starts a helper thread that polls every 500 ms until the handle is created and then
    /// retries, because BeginInvoke needs a handle.
    /// </summary>
    internal void RefreshView()
    {
        if (InvokeRequired)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new RefreshCallback(RefreshView));
            }
            else
            {
                new System.Threading.Thread(() =>
                {
                    while (!IsHandleCreated)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    RefreshView();
                }) { IsBackground = true, Name = StringLookup.Get(1249668593) }.Start();
            }
        }
        else
        {
            // Each update takes LockObject itself, so worker writes cannot land in the middle of
            // one pass of drawing.
            UpdateStatusIcon();
            UpdateDetailLabels();
        }
    }
    /// <summary>
    /// Shows the get-secured link only for a known insecure result, and uses one emoji for secure
    /// and the other for both insecure and unknown. Lock or drawing failures are logged, not
    /// thrown.
    /// </summary>
    internal void UpdateStatusIcon()
    {
        try
        {
            using (var locker = new SmartLock(StringLookup.Get(1249668566), LockObject, 5000))
            {
                SuspendLayout();
                if (isSecure.HasValue && !isSecure.Value)
                {
                    getSecuredLabel.Visible = true;
                }
                else
                {
                    getSecuredLabel.Visible = false;
                }
                if (isSecure.HasValue && isSecure.Value)
                {
                    emojiPictureBox1.setEmoji(StringLookup.Get(1249668517));
                }
                else
                {
                    emojiPictureBox1.setEmoji(StringLookup.Get(1249668529));
                }
                ResumeLayout();
            }
        }
        catch (System.Exception e)
        {
            Logger.Error(StringLookup.Get(1249668541), e);
        }
    }
    /// <summary>
    /// Hides the IP and location rows while nothing is known about them; a row stays visible once
    /// either the classification or its own value is present.
    /// </summary>
    internal void UpdateDetailLabels()
    {
        try
        {
            using (var locker = new SmartLock(StringLookup.Get(1249668510), LockObject, 5000))
            {
                SuspendLayout();
                if (!isSecure.HasValue && string.IsNullOrWhiteSpace(ip))
                {
                    tableLayoutPanel3.Visible = false;
                }
                else
                {
                    tableLayoutPanel3.Visible = true;
                }
                if (!isSecure.HasValue && string.IsNullOrWhiteSpace(city))
                {
                    tableLayoutPanel4.Visible = false;
                }
                else
                {
                    tableLayoutPanel4.Visible = true;
                }
                // Status captions appear only after classification: green Secure or red Exposed on
                // both rows.
                if (isSecure.HasValue)
                {
                    ipStatusLabel.Visible = true;
                    locationStatusLabel.Visible = true;
                    if (isSecure.Value)
                    {
                        ipStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Secure;
                        locationStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Secure;
                        ipStatusLabel.ForeColor = System.Drawing.Color.Green;
                        locationStatusLabel.ForeColor = System.Drawing.Color.Green;
                    }
                    else
                    {
                        ipStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Exposed;
                        locationStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Exposed;
                        ipStatusLabel.ForeColor = System.Drawing.Color.Red;
                        locationStatusLabel.ForeColor = System.Drawing.Color.Red;
                    }
                }
                else
                {
                    ipStatusLabel.Visible = false;
                    locationStatusLabel.Visible = false;
                }
                // A value and its separator label show only for a non-blank value, so a blank ip
                // leaves just the caption and status.
                if (!string.IsNullOrWhiteSpace(ip))
                {
                    ipValueLabel.Visible = true;
                    ipValueLabel.Text = ip;
                    label1.Visible = true;
                }
                else
                {
                    ipValueLabel.Visible = false;
                    label1.Visible = false;
                }
                if (!string.IsNullOrWhiteSpace(city))
                {
                    locationValueLabel.Visible = true;
                    locationValueLabel.Text = city;
                    locationSeparatorLabel.Visible = true;
                }
                else
                {
                    locationValueLabel.Visible = false;
                    locationSeparatorLabel.Visible = false;
                }
                ResumeLayout();
            }
        }
        catch (System.Exception e)
        {
            Logger.Error(StringLookup.Get(1249668463), e);
        }
    }
    /// <summary>
    /// Repeats of the current state are ignored. Enabled re-queues the adapter remembered by
    /// SetAdapterIndex, if any; Disabled queues -1 so the worker picks the adapter by route; other
    /// states are only recorded.
    /// </summary>
    internal void SetState(MainForm.ServiceState value)
    {
        if (value == lastHotspotStatus)
        {
            return;
        }
        lastHotspotStatus = value;
        if (lastHotspotStatus == MainForm.ServiceState.Enabled
            && lastIndex != -1)
        {
            SetInternetIndex(lastIndex);
        }
        if (lastHotspotStatus == MainForm.ServiceState.Disabled)
        {
            SetInternetIndex(-1);
        }
    }
    /// <summary>
    /// Runs for the life of the control. Each pass takes and clears the pending request, polling
    /// every 500 ms while there is none, then refreshes info for that adapter and redraws.
    /// </summary>
    private void PrivacyThread()
    {
        var failCount = 0;
        var failCountMax = 3;
        // Local, separate from the field of the same name: it only tracks which adapter the
        // current fail count belongs to.
        var lastIndex = -1;
        while (true)
        {
            int? forcedAdapter = null;
            try
            {
                using (var locker = new SmartLock(StringLookup.Get(1249668426), lastIndexLockObject, 5000))
                {
                    forcedAdapter = this.forcedAdapter;
                    this.forcedAdapter = null;
                }
            }
            catch (System.Exception e)
            {
                Logger.Error(StringLookup.Get(1249668444), e);
            }
            if (!forcedAdapter.HasValue)
            {
                System.Threading.Thread.Sleep(500);
                continue;
            }
            // A different adapter starts a fresh retry count.
            if (lastIndex != forcedAdapter.Value)
            {
                lastIndex = forcedAdapter.Value;
                failCount = 0;
            }
            var succeeded = false;
            try
            {
                succeeded = UpdateAdapterInfo(forcedAdapter.Value);
                RefreshView();
            }
            catch (System.Exception e)
            {
                Logger.Error(StringLookup.Get(1249668359), e);
            }
            // Clearing the remembered index after success or giving up stops SetState from
            // re-queuing that adapter on the next Enabled.
            if (succeeded)
            {
                this.lastIndex = -1;
                failCount = 0;
            }
            else
            {
                // Up to three attempts per adapter: index 2 failing gives counts 1 and 2, each
                // with a re-queue and a 5 second pause, and the third failure reaches 3 and drops
                // the request.
                failCount++;
                if (failCount >= failCountMax)
                {
                    this.lastIndex = -1;
                    failCount = 0;
                }
                else
                {
                    try
                    {
                        using (var locker = new SmartLock(StringLookup.Get(1249668348), lastIndexLockObject, 5000))
                        {
                            // Re-queue only if no newer request arrived during the attempt, so a
                            // caller's choice is not replaced by the retry.
                            if (!this.forcedAdapter.HasValue)
                            {
                                SetInternetIndex(forcedAdapter.Value);
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.Error(StringLookup.Get(1249668309), e);
                    }
                    System.Threading.Thread.Sleep(5000);
                }
            }
        }
    }
    /// <summary>
    /// Returns true once classification, IP and location are known, from the cache or a fresh
    /// request; false on missing adapter data, an unusable response or any exception. Shared fields
    /// are cleared first and filled as results arrive, so a failure can leave them partly set.
    /// </summary>
    private bool UpdateAdapterInfo(int index)
    {
        try
        {
            string guid = null;
            string controlKey = null;
            var now = DateTime.UtcNow;
            // With no adapter chosen, use the interface the system would route a looked-up
            // destination through.
            if (index < 0)
            {
                guid = Information.GetBestIntefaceGuidForRoute(StringLookup.Get(1249668227));
                if (!string.IsNullOrWhiteSpace(guid))
                {
                    index = Information.getIndexForGuid(guid);
                }
            }
            try
            {
                using (var locker = new SmartLock(StringLookup.Get(1249668237), LockObject, 5000))
                {
                    isSecure = null;
                    city = null;
                    ip = null;
                }
            }
            catch (System.Exception e)
            {
                Logger.Error(StringLookup.Get(1249668214), e);
            }
            // Keying on the GUID plus the gateway joined without separators keeps results for one
            // adapter on different networks apart. With no index the key stays null and the cache
            // is skipped.
            if (index >= 0)
            {
                guid = Information.getGuidForIndex(index);
                if (string.IsNullOrWhiteSpace(guid))
                {
                    return (false);
                }
                var gateway = Information.getGatewayIpForGuid(guid);
                controlKey = guid;
                if (gateway != null)
                {
                    controlKey = controlKey + string.Join(string.Empty, gateway);
                }
            }
            var fromCache = false;
            if (controlKey != null && CachedResults.ContainsKey(controlKey))
            {
                var retrieved = CachedResults[controlKey];
                var foundAt = retrieved.Item1;
                // Age counts from the first fetch, as stored entries are not overwritten: an entry
                // 9.5 minutes old is reused, one 10 minutes old is removed and fetched again.
                if (now.Subtract(foundAt).TotalMinutes < CachedResultExpirationMinutes)
                {
                    try
                    {
                        using (var locker = new SmartLock(StringLookup.Get(1249668186), LockObject, 5000))
                        {
                            ip = retrieved.Item2;
                            city = retrieved.Item3;
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.Error(StringLookup.Get(1249668158), e);
                    }
                    fromCache = true;
                }
                else
                {
                    CachedResults.Remove(controlKey);
                }
            }
            // The adapter counts as secure if its interface type is either of two codes or its
            // hardware ID starts with a looked-up prefix; with no index isSecure stays null.
            if (index >= 0)
            {
                var secure = false;
                if (!isSecure.HasValue)
                {
                    var description = Information.GetTypeForGuid(guid);
                    if (description == 23 || description == 131)
                    {
                        secure = true;
                    }
                }
                if (!isSecure.HasValue)
                {
                    var hardware = Information.GetHardwareIdForGuid(guid);
                    if (!string.IsNullOrWhiteSpace(hardware)
                        && hardware.ToLowerInvariant().StartsWith(StringLookup.Get(1249668124)))
                    {
                        secure = true;
                    }
                }
                try
                {
                    using (var locker = new SmartLock(StringLookup.Get(1249668074), LockObject, 5000))
                    {
                        isSecure = secure;
                    }
                }
                catch (System.Exception e)
                {
                    Logger.Error(StringLookup.Get(1249668048), e);
                }
            }
            // Redraw now so the classification and any cached values show before the slow web
            // request.
            RefreshView();
            if (!fromCache)
            {
                // KeepAlive off plus the bind delegate below send the request from the adapter's
                // first address, with port 0 letting the system pick the local port, so the lookup
                // reflects this adapter.
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.KeepAlive = false;
                var ips = Information.GetIpForGuid(guid);
                // An adapter with no address cannot be queried.
                if (ips == null || ips.Length < 1)
                {
                    return (false);
                }
                var address = ips[0];
                request.ServicePoint.BindIPEndPointDelegate = delegate(ServicePoint servicePoint, IPEndPoint remoteEndPoint, int retryCount)
                {
                    return new IPEndPoint(IPAddress.Parse(address), 0);
                };
                try
                {
                    string json = null;
                    using(var response = (HttpWebResponse)request.GetResponse())
                    using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        json = reader.ReadToEnd();
                    }
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        return (false);
                    }
                    object deserialized;
                    if (SimpleJson.SimpleJson.TryDeserializeObject(json, out deserialized) == false)
                    {
                        return (false);
                    }
                    var pccPrivacyStatus = deserialized as JsonObject;
                    if (pccPrivacyStatus == null)
                    {
                        return (false);
                    }
                    try
                    {
                        using (var locker = new SmartLock(StringLookup.Get(1249668017), LockObject, 5000))
                        {
                            // ip falls back to empty when its key is absent; a blank value fails
                            // the check below.
                            ip = string.Empty;
                            if (pccPrivacyStatus.Keys.Contains(StringLookup.Get(1249667992)))
                            {
                                ip = (string)pccPrivacyStatus[StringLookup.Get(1249667992)];
                            }
                            city = string.Empty;
                            // city joins at most two of three non-blank fields with a separator,
                            // in key order: with all three present only the first two are used,
                            // and with the first missing it is the second and third.
                            var added = 0;
                            if (added < 2
                                && pccPrivacyStatus.Keys.Contains(StringLookup.Get(1249667937))
                                && !string.IsNullOrWhiteSpace((string)pccPrivacyStatus[StringLookup.Get(1249667937)]))
                            {
                                if (added > 0)
                                {
                                    city += StringLookup.Get(1249651147);
                                }
                                city += (string)pccPrivacyStatus[StringLookup.Get(1249667937)];
                                added++;
                            }
                            if (added < 2
                                && pccPrivacyStatus.Keys.Contains(StringLookup.Get(1249667948))
                                && !string.IsNullOrWhiteSpace((string)pccPrivacyStatus[StringLookup.Get(1249667948)]))
                            {
                                if (added > 0)
                                {
                                    city += StringLookup.Get(1249651147);
                                }
                                city += (string)pccPrivacyStatus[StringLookup.Get(1249667948)];
                                added++;
                            }
                            if (added < 2
                                && pccPrivacyStatus.Keys.Contains(StringLookup.Get(1249667906))
                                && !string.IsNullOrWhiteSpace((string)pccPrivacyStatus[StringLookup.Get(1249667906)]))
                            {
                                if (added > 0)
                                {
                                    city += StringLookup.Get(1249651147);
                                }
                                city += (string)pccPrivacyStatus[StringLookup.Get(1249667906)];
                                added++;
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.Error(StringLookup.Get(1249667921), e);
                    }
                    // Both values were already published, so a half-filled result is still drawn
                    // by the worker's RefreshView.
                    if (string.IsNullOrWhiteSpace(ip) || string.IsNullOrWhiteSpace(city))
                    {
                        return (false);
                    }
                }
                catch (WebException)
                {
                    // Network failures return false without being logged.
                    return (false);
                }
                catch (SocketException)
                {
                    return (false);
                }
                catch (System.Exception e)
                {
                    Logger.Error(StringLookup.Get(1249667902), e);
                    return (false);
                }
            }
            // Only exposed results are cached, and only when no entry exists yet; a secure result
            // drops any entry for the key, so secure adapters are queried every time.
            if (isSecure.HasValue)
            {
                if (!isSecure.Value)
                {
                    if (controlKey != null && !CachedResults.ContainsKey(controlKey))
                    {
                        // The stored time is the call's start, taken before the request.
                        CachedResults[controlKey] = new System.Tuple<DateTime, string, string>(now, ip, city);
                    }
                }
                else if (controlKey != null && CachedResults.ContainsKey(controlKey))
                {
                    CachedResults.Remove(controlKey);
                }
            }
            return (true);
        }
        catch (System.Exception e)
        {
            Logger.Error(StringLookup.Get(1249667902), e);
        }
        return (false);
    }
    /// <summary>
    /// Opens the installer window with the main form's settings-layout refresh as its completion
    /// callback.
    /// </summary>
    private void getSecured_Click(object sender, System.EventArgs e)
    {
        SpeedifyInstallForm.ShowInstaller(new SpeedifyInstallForm.CompletedHandler(MainForm.GetInstance().RefreshSettingsLayout));
    }
    /// <summary>
    /// Remembers the adapter and queues it at once only while the service is Enabled; otherwise
    /// SetState queues it when Enabled arrives.
    /// </summary>
    internal void SetAdapterIndex(int n)
    {
        lastIndex = n;
        if (lastHotspotStatus == MainForm.ServiceState.Enabled)
        {
            SetInternetIndex(n);
        }
    }
    /// <summary>
    /// Posts a request for the worker, overwriting one it has not taken yet. If the lock fails, the
    /// error is logged and the request is lost.
    /// </summary>
    private void SetInternetIndex(int index)
    {
        try
        {
            using (var locker = new SmartLock(StringLookup.Get(1249667864), lastIndexLockObject, 5000))
            {
                forcedAdapter = index;
            }
        }
        catch (System.Exception e)
        {
            Logger.Error(StringLookup.Get(1249667825), e);
        }
    }
    public override System.ComponentModel.ISite Site
    {
        get { return (base.Site); }
        set
        {
            base.Site = value;
            ComponentSupport.ApplySite(value);
        }
    }
    /// <summary>
    /// Used by RefreshView to post itself to the UI thread through BeginInvoke.
    /// </summary>
    private delegate void RefreshCallback();
    #region Boilerplate Code

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds an icon beside a title row holding the get-secured link, above an IP row and a
    /// location row, each laid out in four columns: caption, status, separator, value.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrivacyStatusControl));
        tableLayoutPanel16 = new System.Windows.Forms.TableLayoutPanel();
        tableLayoutPanel15 = new System.Windows.Forms.TableLayoutPanel();
        label12 = new System.Windows.Forms.Label();
        getSecuredLabel = new System.Windows.Forms.Label();
        tableLayoutPanel17 = new System.Windows.Forms.TableLayoutPanel();
        tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
        label14 = new System.Windows.Forms.Label();
        ipValueLabel = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        ipStatusLabel = new System.Windows.Forms.Label();
        tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
        label16 = new System.Windows.Forms.Label();
        locationSeparatorLabel = new System.Windows.Forms.Label();
        locationValueLabel = new System.Windows.Forms.Label();
        locationStatusLabel = new System.Windows.Forms.Label();
        emojiPictureBox1 = new Ixledor.UiElements.EmojiControls.EmojiPictureBox(StringLookup.Get(1249668529));
        tableLayoutPanel16.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(emojiPictureBox1)).BeginInit();
        tableLayoutPanel15.SuspendLayout();
        tableLayoutPanel17.SuspendLayout();
        tableLayoutPanel3.SuspendLayout();
        tableLayoutPanel4.SuspendLayout();
        SuspendLayout();
        // 
        // tableLayoutPanel16
        // 
        tableLayoutPanel16.AutoSize = true;
        tableLayoutPanel16.ColumnCount = 2;
        tableLayoutPanel16.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel16.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel16.Controls.Add(emojiPictureBox1, 0, 0);
        tableLayoutPanel16.Controls.Add(tableLayoutPanel15, 1, 0);
        tableLayoutPanel16.Controls.Add(tableLayoutPanel17, 1, 1);
        tableLayoutPanel16.Dock = System.Windows.Forms.DockStyle.Top;
        tableLayoutPanel16.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel16.Name = StringLookup.Get(1249656670);
        tableLayoutPanel16.RowCount = 2;
        tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel16.Size = new System.Drawing.Size(632, 120);
        tableLayoutPanel16.TabIndex = 0;
        // 
        // tableLayoutPanel15
        // 
        tableLayoutPanel15.ColumnCount = 2;
        tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel15.Controls.Add(label12, 0, 0);
        tableLayoutPanel15.Controls.Add(getSecuredLabel, 1, 0);
        tableLayoutPanel15.Dock = System.Windows.Forms.DockStyle.Top;
        tableLayoutPanel15.Location = new System.Drawing.Point(44, 3);
        tableLayoutPanel15.Name = StringLookup.Get(1249656579);
        tableLayoutPanel15.RowCount = 1;
        tableLayoutPanel15.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel15.Size = new System.Drawing.Size(585, 44);
        tableLayoutPanel15.TabIndex = 1;
        // 
        // label12
        // 
        label12.AutoSize = true;
        label12.Dock = System.Windows.Forms.DockStyle.Left;
        label12.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 10F, System.Drawing.FontStyle.Bold);
        label12.Location = new System.Drawing.Point(3, 0);
        label12.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        label12.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        label12.Name = StringLookup.Get(1249656550);
        label12.Size = new System.Drawing.Size(220, 44);
        label12.TabIndex = 0;
        label12.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Status_Title;
        label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // getSecuredLabel
        // 
        getSecuredLabel.AutoSize = true;
        getSecuredLabel.Cursor = System.Windows.Forms.Cursors.Hand;
        getSecuredLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
        getSecuredLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        getSecuredLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        getSecuredLabel.Location = new System.Drawing.Point(342, 0);
        getSecuredLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        getSecuredLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        getSecuredLabel.Name = StringLookup.Get(1249667717);
        getSecuredLabel.Size = new System.Drawing.Size(43, 14);
        getSecuredLabel.TabIndex = 1;
        getSecuredLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Status_GetSecured;
        getSecuredLabel.Click += new System.EventHandler(getSecured_Click);
        // 
        // tableLayoutPanel17
        // 
        tableLayoutPanel17.AutoSize = true;
        tableLayoutPanel17.ColumnCount = 1;
        tableLayoutPanel17.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel17.Controls.Add(tableLayoutPanel3, 0, 0);
        tableLayoutPanel17.Controls.Add(tableLayoutPanel4, 0, 1);
        tableLayoutPanel17.Dock = System.Windows.Forms.DockStyle.Top;
        tableLayoutPanel17.Location = new System.Drawing.Point(44, 53);
        tableLayoutPanel17.Name = StringLookup.Get(1249667741);
        tableLayoutPanel17.RowCount = 2;
        tableLayoutPanel17.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel17.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel17.Size = new System.Drawing.Size(585, 64);
        tableLayoutPanel17.TabIndex = 2;
        // 
        // tableLayoutPanel3
        // 
        tableLayoutPanel3.AutoSize = true;
        tableLayoutPanel3.ColumnCount = 4;
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel3.Controls.Add(label14, 0, 0);
        tableLayoutPanel3.Controls.Add(label1, 2, 0);
        tableLayoutPanel3.Controls.Add(ipValueLabel, 3, 0);
        tableLayoutPanel3.Controls.Add(ipStatusLabel, 1, 0);
        tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
        tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
        tableLayoutPanel3.Name = StringLookup.Get(1249667693);
        tableLayoutPanel3.RowCount = 1;
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel3.Size = new System.Drawing.Size(579, 26);
        tableLayoutPanel3.TabIndex = 2;
        // 
        // label14
        // 
        label14.AutoSize = true;
        label14.Dock = System.Windows.Forms.DockStyle.Left;
        label14.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        label14.Location = new System.Drawing.Point(3, 0);
        label14.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        label14.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        label14.Name = StringLookup.Get(1249667651);
        label14.Size = new System.Drawing.Size(189, 26);
        label14.TabIndex = 1;
        label14.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_IP;
        label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ipValueLabel
        // 
        ipValueLabel.AutoSize = true;
        ipValueLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        ipValueLabel.Location = new System.Drawing.Point(330, 0);
        ipValueLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        ipValueLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        ipValueLabel.Name = StringLookup.Get(1249667638);
        ipValueLabel.Size = new System.Drawing.Size(0, 25);
        ipValueLabel.TabIndex = 3;
        ipValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        label1.Location = new System.Drawing.Point(312, 0);
        label1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        label1.Name = StringLookup.Get(1249667665);
        label1.Size = new System.Drawing.Size(18, 25);
        label1.TabIndex = 2;
        label1.Text = StringLookup.Get(1249667630);
        label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ipStatusLabel
        // 
        ipStatusLabel.AutoSize = true;
        ipStatusLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F, System.Drawing.FontStyle.Bold);
        ipStatusLabel.Location = new System.Drawing.Point(192, 0);
        ipStatusLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        ipStatusLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        ipStatusLabel.Name = StringLookup.Get(1249667599);
        ipStatusLabel.Size = new System.Drawing.Size(120, 26);
        ipStatusLabel.TabIndex = 4;
        ipStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Exposed;
        ipStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // tableLayoutPanel4
        // 
        tableLayoutPanel4.AutoSize = true;
        tableLayoutPanel4.ColumnCount = 4;
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel4.Controls.Add(label16, 0, 0);
        tableLayoutPanel4.Controls.Add(locationSeparatorLabel, 2, 0);
        tableLayoutPanel4.Controls.Add(locationValueLabel, 3, 0);
        tableLayoutPanel4.Controls.Add(locationStatusLabel, 1, 0);
        tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Top;
        tableLayoutPanel4.Location = new System.Drawing.Point(3, 35);
        tableLayoutPanel4.Name = StringLookup.Get(1249667556);
        tableLayoutPanel4.RowCount = 1;
        tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel4.Size = new System.Drawing.Size(579, 26);
        tableLayoutPanel4.TabIndex = 3;
        // 
        // label16
        // 
        label16.AutoSize = true;
        label16.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        label16.Location = new System.Drawing.Point(3, 0);
        label16.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        label16.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        label16.Name = StringLookup.Get(1249667580);
        label16.Size = new System.Drawing.Size(166, 25);
        label16.TabIndex = 2;
        label16.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Location;
        label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // locationSeparatorLabel
        // 
        locationSeparatorLabel.AutoSize = true;
        locationSeparatorLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        locationSeparatorLabel.Location = new System.Drawing.Point(289, 0);
        locationSeparatorLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        locationSeparatorLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        locationSeparatorLabel.Name = StringLookup.Get(1249667540);
        locationSeparatorLabel.Size = new System.Drawing.Size(18, 25);
        locationSeparatorLabel.TabIndex = 3;
        locationSeparatorLabel.Text = StringLookup.Get(1249667630);
        locationSeparatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // locationValueLabel
        // 
        locationValueLabel.AutoSize = true;
        locationValueLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F);
        locationValueLabel.Location = new System.Drawing.Point(307, 0);
        locationValueLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        locationValueLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        locationValueLabel.Name = StringLookup.Get(1249667511);
        locationValueLabel.Size = new System.Drawing.Size(0, 25);
        locationValueLabel.TabIndex = 4;
        locationValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // locationStatusLabel
        // 
        locationStatusLabel.AutoSize = true;
        locationStatusLabel.Font = new System.Drawing.Font(Ixledor.UiElements.Fonts.DefaultFont, 8F, System.Drawing.FontStyle.Bold);
        locationStatusLabel.Location = new System.Drawing.Point(169, 0);
        locationStatusLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        locationStatusLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        locationStatusLabel.Name = StringLookup.Get(1249667479);
        locationStatusLabel.Size = new System.Drawing.Size(120, 26);
        locationStatusLabel.TabIndex = 5;
        locationStatusLabel.Text = Ixledor.LibTongue.Properties.Resources.Privacy_Info_Exposed;
        locationStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // emojiPictureBox1
        // 
        emojiPictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
        emojiPictureBox1.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(1249667807))));
        emojiPictureBox1.Location = new System.Drawing.Point(3, 7);
        emojiPictureBox1.Name = StringLookup.Get(1249667767);
        emojiPictureBox1.Size = new System.Drawing.Size(35, 35);
        emojiPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        emojiPictureBox1.TabIndex = 0;
        emojiPictureBox1.TabStop = false;
        // 
        // PrivacyStatusControl
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        AutoSize = true;
        Controls.Add(tableLayoutPanel16);
        Name = StringLookup.Get(1249667446);
        Size = new System.Drawing.Size(632, 120);

        tableLayoutPanel16.ResumeLayout(false);
        tableLayoutPanel16.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(emojiPictureBox1)).EndInit();
        tableLayoutPanel15.ResumeLayout(false);
        tableLayoutPanel15.PerformLayout();
        tableLayoutPanel17.ResumeLayout(false);
        tableLayoutPanel17.PerformLayout();
        tableLayoutPanel3.ResumeLayout(false);
        tableLayoutPanel3.PerformLayout();
        tableLayoutPanel4.ResumeLayout(false);
        tableLayoutPanel4.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
