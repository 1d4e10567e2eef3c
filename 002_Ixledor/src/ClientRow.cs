/*
 * Shows one network client as a Windows Forms row: its name and address labels, a device icon,
 * access-right icons, usage and speed totals, a rolling speed chart, a tooltip built on hover, and
 * a context menu for renaming, removing, toggling Internet and local access, copying the IP,
 * setting a static IP and choosing a gaming mode. The constructor builds the controls, refreshThin
 * lays out the totals and chart, and ReinitializeRow fills everything through refreshInfo. New
 * data arrives through ApplyClientData, which merges it field by field into the row's own client
 * object and redraws only when something differs, or through ApplySpeedAndUsage for the speed and
 * usage figures alone. The refresh methods re-enter themselves on the UI thread through Invoke,
 * and the chart series keep a few minutes of timestamped points between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using log4net;
using System.IO;
using Ixledor;
using Ixledor.UiElements;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.ServiceComms;
using System.ServiceModel;
using Ixledor.Library.Threading;
using Ixledor.Library;
using System.Threading;
using Ixledor.NAT;
using System.Windows.Forms.DataVisualization.Charting;
using ActionType = Ixledor.NAT.GamingMode.ActionType;

internal sealed partial class ClientRow : ClientRowBase, IComparable
{
    /// <summary>
    /// One logger shared by every row; each caught exception in this class is written here rather
    /// than rethrown.
    /// </summary>
    protected static readonly ILog log = LogManager.GetLogger(typeof(ClientRow));

    private bool thin;

    /// <summary>
    /// Stores the flag and re-runs refreshName, which may queue a layout update on the main form if
    /// a label's text changes.
    /// </summary>
    public void SetDetailsVisible(bool x)
    {
        thin = x;
        refreshName();
    }

    ///<Summary>Builds the usage totals, the speed labels and the speed graph of the row.</Summary>
    private void refreshThin()
    {
        // Totals table: two equal columns (download, upload), with captions in the first
        // auto-sized row and the usage values in the second.
        tblTotals.Dock = DockStyle.Top;
        tblTotals.AutoSize = true;
        tblTotals.Margin = new Padding(0);
        tblTotals.Padding = new Padding(0);
        tblTotals.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        tblTotals.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        tblTotals.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        tblTotals.RowStyles.Add(new RowStyle(SizeType.AutoSize));

        // The caption is a LinkLabel so that only its first character, the arrow, can be coloured.
        // Links.Add(0, 1) covers that one character, and because the link is disabled it is
        // painted in DisabledLinkColor while the rest of the text keeps the normal colour.
        LinkLabel l1 = new LinkLabel();
        l1.Text = "↓ " + Ixledor.LibTongue.Properties.Resources.Download;
        l1.Anchor = AnchorStyles.Left;
        l1.AutoSize = true;
        l1.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);
        l1.Links.Clear();
        l1.Links.Add(0, 1).Enabled = false;
        // Green arrow for download. The same green is used for the chart series that receives
        // download speed.
        l1.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 192, 39);
        l1.LinkBehavior = LinkBehavior.NeverUnderline;
        tblTotals.Controls.Add(l1, 0, 0);

        lblUsageDownload.Anchor = AnchorStyles.Left;
        lblUsageDownload.AutoSize = true;
        lblUsageDownload.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);
        tblTotals.Controls.Add(lblUsageDownload, 0, 1);

        LinkLabel l2 = new LinkLabel();
        l2.Text = "↑ " + Ixledor.LibTongue.Properties.Resources.ClientRow_initializeUsageList_Upload;
        l2.Anchor = AnchorStyles.Left;
        l2.AutoSize = true;
        l2.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);
        l2.Links.Clear();
        l2.Links.Add(0, 1).Enabled = false;
        // Orange arrow for upload, matching the chart series that receives upload speed.
        l2.DisabledLinkColor = System.Drawing.Color.FromArgb(255, 102, 0);
        l2.LinkBehavior = LinkBehavior.NeverUnderline;
        tblTotals.Controls.Add(l2, 1, 0);

        lblUsageUpload.Text = string.Empty;
        lblUsageUpload.Anchor = AnchorStyles.Left;
        lblUsageUpload.AutoSize = true;
        lblUsageUpload.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);

        tblTotals.Controls.Add(lblUsageUpload, 1, 1);
        // The totals table goes into the details panel that GetDetailsPanel returns.
        tblTabs.Add(tblTotals);

        // Speed table: the two speed labels sit in row 0 and the chart spans both columns in row
        // 1. MaximumSize with width 0 leaves the width unlimited but caps the height at 40 pixels.
        tblUsageDataThick.Dock = DockStyle.Top;
        tblUsageDataThick.AutoSize = true;
        tblUsageDataThick.Height = 40;
        tblUsageDataThick.MaximumSize = new Size(0, 40);
        tblUsageDataThick.Margin = new Padding(0);
        tblUsageDataThick.Padding = new Padding(0);
        tblUsageDataThick.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        tblUsageDataThick.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        lblSpeedDownload.Text = string.Empty;
        lblSpeedDownload.Anchor = AnchorStyles.Left;
        lblSpeedDownload.AutoSize = true;
        lblSpeedDownload.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);
        tblUsageDataThick.Controls.Add(lblSpeedDownload, 0, 0);

        lblSpeedUpload.Text = string.Empty;
        lblSpeedUpload.Anchor = AnchorStyles.Left;
        lblSpeedUpload.AutoSize = true;
        lblSpeedUpload.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 8, FontStyle.Regular, GraphicsUnit.Point, 0);
        tblUsageDataThick.Controls.Add(lblSpeedUpload, 1, 0);
        tblTabs.Add(tblUsageDataThick);

        // Chart setup runs inside a try, so a failure here is only logged and the row is still
        // built, just without a working graph.
        try
        {
            chartGraph.ChartAreas.Add("MainChartArea");

            chartGraph.ChartAreas["MainChartArea"].AxisX.Enabled = AxisEnabled.False;
            chartGraph.ChartAreas["MainChartArea"].AxisY.Enabled = AxisEnabled.False;
            // With the Y minimum at -10, a zero-speed line is drawn a little above the bottom edge
            // instead of on it.
            chartGraph.ChartAreas["MainChartArea"].AxisY.Minimum = -10;

            chartGraph.Series["SeriesDownload"] = new Series("SeriesDownload");
            chartGraph.Series["SeriesDownload"].ChartType = SeriesChartType.FastLine;
            chartGraph.Series["SeriesDownload"].ChartArea = "MainChartArea";
            // SeriesDownload uses the orange of the upload caption. refreshUsageData feeds upload
            // speed into it, so line colours match the arrow captions.
            chartGraph.Series["SeriesDownload"].Color = Color.FromArgb(255, 102, 0);
            chartGraph.Series["SeriesDownload"].XAxisType = AxisType.Primary;
            chartGraph.Series["SeriesDownload"].YAxisType = AxisType.Primary;

            chartGraph.Series["SeriesUpload"] = new Series("SeriesUpload");
            chartGraph.Series["SeriesUpload"].ChartType = SeriesChartType.FastLine;
            chartGraph.Series["SeriesUpload"].ChartArea = "MainChartArea";
            chartGraph.Series["SeriesUpload"].Color = Color.FromArgb(0, 192, 39);
            chartGraph.Series["SeriesUpload"].XAxisType = AxisType.Primary;
            chartGraph.Series["SeriesUpload"].YAxisType = AxisType.Primary;

            // Anchored left and right so the 20-pixel-high graph stretches with the row width.
            chartGraph.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            chartGraph.Height = 20;
            tblUsageDataThick.Controls.Add(chartGraph, 0, 1);
            tblUsageDataThick.SetColumnSpan(chartGraph, 2);

            // Pre-fills both series with zero points so the line spans the whole window from the
            // first update.
            refreshChart();
        }
        catch (Exception e)
        {
            log.Error("Exception refreshing client row", e);
        }
    }

    /// <summary>
    /// The base class resets first, then refreshInfo redraws the name, icon, usage and state from
    /// the current client data.
    /// </summary>
    internal override void ReinitializeRow()
    {
        base.ReinitializeRow();
        refreshInfo();
    }

    public ClientRow(IxledorNOWClientData cd)
        : base(cd)
    {
        // Order matters. InitializeComponent creates the menus and panels, and refreshThin must
        // run before ReinitializeRow so the labels, tables and chart series exist when refreshInfo
        // first fills them.
        InitializeComponent();
        AddRowControls();
        // CompareTo and GetClientData read the client data back from Tag.
        this.Tag = cd;
        ThemeProvider.GetTheme();
        peerPanel.BorderColor = Color.White;
        tblTabs.BorderColor = Color.White;
        // Double-clicking an access icon runs the same toggle handlers as the context-menu items.
        pxActionAccessLocal.DoubleClick += new EventHandler(pxActionAccessLocal_DoubleClick);
        pxActionAccessInternet.DoubleClick += new EventHandler(pxActionAccessInternet_DoubleClick);
        refreshThin();
        ReinitializeRow();
        this.AllowDrop = false;

        // A child control gets its own MouseEnter when the pointer moves onto it. Hooking the icon
        // and both labels as well means the tooltip is rebuilt wherever the pointer enters the
        // row.
        this.MouseEnter += new EventHandler(ClientRow_MouseEnter);
        pxIcon.MouseEnter += new EventHandler(ClientRow_MouseEnter);
        lbl_IPAddress.MouseEnter += new EventHandler(ClientRow_MouseEnter);
        lblAlias.MouseEnter += new EventHandler(ClientRow_MouseEnter);
    }

    /// <summary>
    /// Copies each differing field from the incoming data into the row's existing client object
    /// instead of replacing the object. anyChanged lets refreshInfo run once at the end, and not at
    /// all when the update is identical.
    /// </summary>
    internal void ApplyClientData(IxledorNOWClientData client)
    {
        bool anyChanged = false;
        if (!Comparators.areStringsEqual(this.client.hostname, client.hostname))
        {
            anyChanged = true;
            this.client.hostname = client.hostname;
        }
        if (!Comparators.areStringsEqual(this.client.StaticIP, client.StaticIP))
        {
            anyChanged = true;
            this.client.StaticIP = client.StaticIP;
        }
        if (!Comparators.areStringsEqual(this.client.IP, client.IP))
        {
            anyChanged = true;
            this.client.IP = client.IP;
        }
        if (!Comparators.areStringsEqual(this.client.icon, client.icon))
        {
            anyChanged = true;
            this.client.icon = client.icon;
        }
        if (!Comparators.areStringsEqual(this.client.vendor, client.vendor))
        {
            anyChanged = true;
            this.client.vendor = client.vendor;
        }
        if (!Comparators.areStringsEqual(this.client.vci, client.vci))
        {
            anyChanged = true;
            this.client.vci = client.vci;
        }
        if (!Comparators.areObjectsEqual(this.client.dateconnected, client.dateconnected))
        {
            anyChanged = true;
            this.client.dateconnected = client.dateconnected;
        }
        if (!Comparators.areObjectsEqual(this.client.datefirstseen, client.datefirstseen))
        {
            anyChanged = true;
            this.client.datefirstseen = client.datefirstseen;
        }
        if (!Comparators.areObjectsEqual(this.client.secondsConnected, client.secondsConnected))
        {
            anyChanged = true;
            this.client.secondsConnected = client.secondsConnected;
        }
        if (this.client.totalConnections != client.totalConnections)
        {
            anyChanged = true;
            this.client.totalConnections = client.totalConnections;
        }
        if (this.client.receivedSignalStrength != client.receivedSignalStrength)
        {
            anyChanged = true;
            this.client.receivedSignalStrength = client.receivedSignalStrength;
        }

        // If isSingleNull reports a mismatch, the incoming reference replaces the stored one.
        // Otherwise the Internet and Local flags are copied into the existing rights object, so
        // anything else holding that object sees the new values.
        if (Comparators.isSingleNull(this.client.accessRights, client.accessRights) ||
            (client.accessRights != null &&
            (this.client.accessRights.Internet != client.accessRights.Internet ||
                        this.client.accessRights.Local != client.accessRights.Local)))
        {
            anyChanged = true;
            if (Comparators.isSingleNull(this.client.accessRights, client.accessRights))
            {
                this.client.accessRights = client.accessRights;
            }
            else
            {
                this.client.accessRights.Internet = client.accessRights.Internet;
                this.client.accessRights.Local = client.accessRights.Local;
            }
        }
        // A state change is also pushed to the enclosing ClientStatusBox. On becoming Connected,
        // refreshChart back-fills zero points for the time spent away, so the new line does not
        // start from an old value.
        if (this.client.state != client.state)
        {
            anyChanged = true;
            this.client.state = client.state;

            ClientStatusBox box = getClientStatusBox();
            if (box != null)
            {
                box.SetState(client.state);
            }

            if (this.client.state == ClientState.Connected)
            {
                refreshChart();
            }
        }
        // Speed and usage also arrive here. ApplySpeedAndUsage is the lighter path for updates
        // that only change these four values.
        if (this.client.SpeedKbpsDownload != client.SpeedKbpsDownload)
        {
            anyChanged = true;
            this.client.SpeedKbpsDownload = client.SpeedKbpsDownload;
        }
        if (this.client.SpeedKbpsUpload != client.SpeedKbpsUpload)
        {
            anyChanged = true;
            this.client.SpeedKbpsUpload = client.SpeedKbpsUpload;
        }
        if (this.client.UsageBytesDownload != client.UsageBytesDownload)
        {
            anyChanged = true;
            this.client.UsageBytesDownload = client.UsageBytesDownload;
        }
        if (this.client.UsageBytesUpload != client.UsageBytesUpload)
        {
            anyChanged = true;
            this.client.UsageBytesUpload = client.UsageBytesUpload;
        }
        if (this.client.GamingModeType != client.GamingModeType)
        {
            anyChanged = true;
            this.client.GamingModeType = client.GamingModeType;
        }
        if (anyChanged)
        {
            refreshInfo();
        }
    }

    /// <summary>
    /// When called off the UI thread, this re-enters itself through Invoke, or silently does
    /// nothing if the handle is not yet created or is disposed. It fills the gap between a series'
    /// last point (X values are DateTime ticks) and now with zero points every 10 seconds, capped
    /// at BAR_MINUTES*60 = 180 seconds. With an empty series, last is MinValue, so 18 points are
    /// added at now-180 … now-10. If the last point was 25 seconds ago, three points are added at
    /// now-25, now-15 and now-5.
    /// </summary>
    private void refreshChart()
    {
        if (InvokeRequired)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                Invoke((UpdateAction)refreshChart);
            }
            return;
        }

        DateTime last = chartGraph.Series["SeriesUpload"].Points.Count > 0 ? new DateTime((long)chartGraph.Series["SeriesUpload"].Points[chartGraph.Series["SeriesUpload"].Points.Count - 1].XValue) : DateTime.MinValue;
        for (int i = (int)Math.Min((DateTime.Now - last).TotalSeconds, BAR_MINUTES * 60); i > 0; i -= 10)
        {
            chartGraph.Series["SeriesUpload"].Points.AddXY(DateTime.Now.AddSeconds(-i).Ticks, 0);
        }

        DateTime last2 = chartGraph.Series["SeriesDownload"].Points.Count > 0 ? new DateTime((long)chartGraph.Series["SeriesDownload"].Points[chartGraph.Series["SeriesDownload"].Points.Count - 1].XValue) : DateTime.MinValue;
        for (int i = (int)Math.Min((DateTime.Now - last2).TotalSeconds, BAR_MINUTES * 60); i > 0; i -= 10)
        {
            chartGraph.Series["SeriesDownload"].Points.AddXY(DateTime.Now.AddSeconds(-i).Ticks, 0);
        }
    }

    /// <summary>
    /// Marshals to the UI thread like refreshChart. It then rebuilds the labels, icon and usage,
    /// clears the row's selection and disables dropping. The tooltip is not rebuilt here; that
    /// happens on mouse enter.
    /// </summary>
    internal void refreshInfo()
    {
        if (InvokeRequired)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                Invoke((UpdateAction)refreshInfo);
            }
            return;
        }
        refreshName();
        refreshIcon();
        refreshUsageData();
        setSelected(false);
        AllowDrop = false;

        // The state is pushed to the status box on every refresh, not only when it changed.
        ClientStatusBox box = getClientStatusBox();
        if (box != null)
        {
            box.SetState(client.state);
        }
    }

    /// <summary>
    /// Visibility rules: the details panel is shown only for Connected or Away clients. Totals are
    /// shown in both of those states, while the speed labels and chart are shown only for
    /// Connected.
    /// </summary>
    private void refreshUsageData()
    {
        if (InvokeRequired)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                Invoke((UpdateAction)refreshUsageData);
            }
            return;
        }
        if (client.state == ClientState.Connected
            || client.state == ClientState.Away)
        {
            tblTabs.Visible = true;

            // If both totals are zero, both labels read the no-usage text. If either is non-zero,
            // both are formatted, so a zero side shows a scaled zero.
            if (client.UsageBytesDownload != 0 || client.UsageBytesUpload != 0)
            {
                tblTotals.Visible = true;

                double usageDown = client.UsageBytesDownload;
                // DataScaling.Single rescales the value in place through ref and returns the unit
                // letter that the format string places after it.
                char usageNameDown = DataScaling.Single(ref usageDown, 'K', ' ');
                lblUsageDownload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_Usage___0_0_0____1_B, usageDown, usageNameDown);
                double usageUp = client.UsageBytesUpload;
                char usageNameUp = DataScaling.Single(ref usageUp, 'K', ' ');
                lblUsageUpload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_Usage___0_0_0____1_B, usageUp, usageNameUp);
            }
            else
            {
                tblTotals.Visible = true;
                lblUsageDownload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_No_Usage);
                lblUsageUpload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_No_Usage);
            }

            if (client.state == ClientState.Connected)
            {
                tblUsageDataThick.Visible = true;
                double speedDown = client.SpeedKbpsDownload;
                char speedNameDown = DataScaling.Single(ref speedDown, 'K', 'K');
                lblSpeedDownload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_Speed___0_0_0____1_bps, speedDown, speedNameDown);
                double speedUp = client.SpeedKbpsUpload;
                char speedNameUp = DataScaling.Single(ref speedUp, 'K', 'K');
                lblSpeedUpload.Text = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_updateUsageData_Speed___0_0_0____1_bps, speedUp, speedNameUp);

                // Layout is suspended while points change. The finally block resumes it and
                // invalidates the chart even when an exception was logged.
                chartGraph.SuspendLayout();
                try
                {
                    DataPointCollection point1 = chartGraph.Series["SeriesUpload"].Points;
                    // Download speed goes into SeriesUpload (green) and upload speed into
                    // SeriesDownload (orange). Negative speeds are clamped to 0.
                    point1.AddXY(DateTime.Now.Ticks, Math.Max(0, client.SpeedKbpsDownload));
                    DataPointCollection point2 = chartGraph.Series["SeriesDownload"].Points;
                    point2.AddXY(DateTime.Now.Ticks, Math.Max(0, client.SpeedKbpsUpload));

                    // Points older than BAR_MINUTES (3) minutes are trimmed from the front. Points
                    // are appended in time order, so the loop can stop at the first point that is
                    // recent enough.
                    DateTime earliestNeededSecond = DateTime.Now.AddMinutes(-BAR_MINUTES);
                    while (chartGraph.Series["SeriesUpload"].Points.Count > 0 && earliestNeededSecond >= new DateTime((long)chartGraph.Series["SeriesUpload"].Points[0].XValue))
                    {
                        chartGraph.Series["SeriesUpload"].Points.RemoveAt(0);
                    }

                    while (chartGraph.Series["SeriesDownload"].Points.Count > 0 && earliestNeededSecond >= new DateTime((long)chartGraph.Series["SeriesDownload"].Points[0].XValue))
                    {
                        chartGraph.Series["SeriesDownload"].Points.RemoveAt(0);
                    }

                    // Each series holds at least the point just added, because its time is after
                    // the cutoff, so FindMaxByValue always has a point to return.
                    DataPoint y1 = chartGraph.Series["SeriesDownload"].Points.FindMaxByValue();
                    DataPoint x1 = chartGraph.Series["SeriesUpload"].Points.FindMaxByValue();
                    // The Y axis tops out 10% above the larger peak, with a floor of 500. A peak
                    // of 800 gives 880, and a peak of 200 gives 550.
                    double max = Math.Max(500, Math.Max(y1.YValues[0], x1.YValues[0])) * 1.1;
                    // Only the last BAR_MINUTES_HIDDEN (2) minutes are shown, while three are
                    // kept. The off-screen minute lets a line enter from the left edge instead of
                    // starting mid-graph.
                    chartGraph.ChartAreas["MainChartArea"].AxisX.Minimum = DateTime.Now.AddMinutes(-BAR_MINUTES_HIDDEN).Ticks;
                    chartGraph.ChartAreas["MainChartArea"].AxisX.Maximum = DateTime.Now.Ticks;
                    chartGraph.ChartAreas["MainChartArea"].AxisY.Maximum = max;
                }
                catch (Exception f)
                {
                    log.Error("Unhandled Exception re-adjusting graph", f);
                }
                finally
                {
                    chartGraph.ResumeLayout();
                    chartGraph.Invalidate();
                }
            }
            else
            {
                tblUsageDataThick.Visible = false;
            }
        }
        else
        {
            tblTabs.Visible = false;
        }
    }

    /// <summary>
    /// Builds the multi-line hover text from the current client data. Any failure is logged and
    /// leaves the previous tooltip in place.
    /// </summary>
    private void refreshToolTip()
    {
        try
        {
            StringBuilder sb = new StringBuilder();

            TimeSpan connectedTime = new TimeSpan();
            try
            {
                ulong sc = client.secondsConnected;
                // Connected time is the stored seconds plus, while Connected, the seconds since
                // dateconnected. For example, 3600 stored plus 90 live gives 3690 s, shown as 1,
                // 1, 30. A dateconnected in the future makes Convert.ToUInt64 throw
                // OverflowException. connectedTime then stays zero and the time line is skipped
                // below.
                connectedTime = TimeSpan.FromSeconds(sc + Convert.ToUInt64((client.state == ClientState.Connected) ? (DateTime.Now - client.dateconnected).TotalSeconds : 0));
            }
            catch (System.OverflowException)
            {
                log.Warn("Overflow converting ulong seconds connected into TimeSpan. user disconnected.");
            }
            catch (Exception ex)
            {
                log.Error("Error making overflow TimeSpan", ex);
            }

            string connectTimeString = string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_ConnectedTime, connectedTime.Hours, connectedTime.Minutes, connectedTime.Seconds);
            List<string> peerInfo = GetPeerInfoLines(client);
            // The first peer-info line heads the tooltip. It may be a host name, an IP or a
            // vendor, depending on what GetPeerInfoLines found.
            string mainToolTipText = peerInfo.Count > 0 ? peerInfo[0] : string.Empty;

            sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_Name, mainToolTipText));
            // For Away clients the address is labelled as the last one used.
            if (client.IP != null)
            {
                if (client.state == ClientState.Away)
                {
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_LastUsedIp, client.IP));
                }
                else
                {
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_IpLabel, client.IP));
                }
            }
            if (!string.IsNullOrWhiteSpace(client.StaticIP))
            {
                bool staticIpInUse = false;
                string subnetPrefix = "192.168.137.";
                if (!string.IsNullOrWhiteSpace(client.IP))
                {
                    int lastDot = client.IP.LastIndexOf('.');
                    subnetPrefix = client.IP.Substring(0, lastDot + 1);
                    if (Comparators.areStringsEqual(client.IP.Substring(lastDot + 1), client.StaticIP))
                    {
                        staticIpInUse = true;
                    }
                }
                if (!staticIpInUse)
                {
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_StaticIP, subnetPrefix, client.StaticIP));
                }
            }
            if (client.vendor != null)
            {
                sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_Vendor, client.vendor));
            }
            if (client.MacString != null)
            {
                sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_Mac, client.MacString));
            }
            // Blocked clients get no dates or duration. Last seen is shown only when the client is
            // not currently Connected.
            if (client.state != ClientState.Blocked)
            {
                DateTime firstSeen = client.datefirstseen;
                sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_FirstConnect, firstSeen.ToString()));
                DateTime lastseen = client.dateconnected;
                if (client.state != ClientState.Connected)
                {
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_LastSeen, lastseen.ToString()));
                }
                if (connectedTime.TotalSeconds != 0)
                {
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_TimeConnected, connectTimeString));
                }
            }
            // Usage lines appear only for a non-zero direction, unlike the row labels, which
            // always show both.
            if (client.state == ClientState.Connected || client.state == ClientState.Away)
            {
                if (client.UsageBytesDownload != 0)
                {
                    double usageDown = client.UsageBytesDownload;
                    char usageNameDown = DataScaling.Single(ref usageDown, 'K', ' ');
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_DownlaodUsage, usageDown, usageNameDown));
                }
                if (client.UsageBytesUpload != 0)
                {
                    double usageUp = client.UsageBytesUpload;
                    char usageNameUp = DataScaling.Single(ref usageUp, 'K', ' ');
                    sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_UploadUsage, usageUp, usageNameUp));
                }
            }
            if (client.state == ClientState.Connected)
            {
                double speedDown = client.SpeedKbpsDownload;
                char speedNameDown = DataScaling.Single(ref speedDown, 'K', 'K');
                sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_DownloadSpeed, speedDown, speedNameDown));
                double speedUp = client.SpeedKbpsUpload;
                char speedNameUp = DataScaling.Single(ref speedUp, 'K', 'K');
                sb.AppendLine(string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_Hint_UploadSpeed, speedUp, speedNameUp));
            }

            string toolTipText = sb.ToString();
            // The same text is set on the row and its three children so the tip appears wherever
            // the pointer rests.
            toolTip.SetToolTip(this, toolTipText);
            toolTip.SetToolTip(pxIcon, toolTipText);
            toolTip.SetToolTip(lblAlias, toolTipText);
            toolTip.SetToolTip(lbl_IPAddress, toolTipText);
        }
        catch (Exception ex)
        {
            log.Error("Error Refreshing the tooltip", ex);
        }
    }

    /// <summary>
    /// Copies the first two peer-info lines into the alias and address labels under a named
    /// SmartLock. The second line is not always an IP. For an Away client with a hostname and
    /// vendor, the lines are hostname and vendor, so the address label shows the vendor.
    /// </summary>
    private void refreshName()
    {
        bool changedWidth = false;
        try
        {
            using (new SmartLock(fileName + "->refreshName", lockNames, 5000))
            {
                List<String> peerInfo = GetPeerInfoLines(client);
                string mainDisplay = peerInfo.Count > 0 ? peerInfo[0] : string.Empty;
                string ipHint = peerInfo.Count > 1 ? peerInfo[1] : string.Empty;

                if (!lblAlias.Text.Equals(mainDisplay)
                    && !lblAlias.Text.Equals(mainDisplay))
                {
                    lblAlias.Text = mainDisplay;
                    changedWidth = true;
                }

                if (!lbl_IPAddress.Text.Equals(ipHint)
                    && !lbl_IPAddress.Text.Equals(ipHint))
                {
                    lbl_IPAddress.Text = ipHint;
                    changedWidth = true;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("Exception refreshing client name", ex);
        }

        // After any label change, the main form is asked to re-lay out this row. BeginInvoke only
        // posts the request, and it is skipped when the main form has no handle or is disposed.
        if (changedWidth)
        {
            if (MainForm.GetInstance().IsHandleCreated && !MainForm.GetInstance().IsDisposed)
            {
                MainForm.GetInstance().BeginInvoke((RowAction)updateClientControls);
            }
        }
    }

    private void updateClientControls()
    {
        MainForm.GetInstance().UpdateClientControls(this);
    }

    ///<Summary>called when the display name is changed</Summary>
    private void nameChanged(string x)
    {
        // Names longer than 20 characters are cut to 20 plus "...". "LivingRoomMediaServer01"
        // becomes "LivingRoomMediaServe...". The main form is told of the new data before the
        // labels are redrawn.
        if (x.Length > 20)
        {
            client.displayName = x.Substring(0, 20) + "...";
        }
        else
        {
            client.displayName = x;
        }
        MainForm.GetInstance().UpdateClientData(client);
        refreshName();
    }

    /// <summary>
    /// Returns the display name (or host name) first, then the IP address, vendor and MAC address when present.
    /// </summary>
    public static List<string> GetPeerInfoLines(IxledorNOWClientData client)
    {
        // Entries are added in a fixed order: name, IP, vendor, MAC. The name slot is displayName,
        // else hostname, else the connecting text only for a Connected client with no IP. The list
        // can therefore start with an IP, vendor or MAC, or be empty, which is why every caller
        // checks Count.
        List<string> retVal = new List<string>();
        if (!string.IsNullOrEmpty(client.displayName))
        {
            retVal.Add(client.displayName);
        }
        else if (!string.IsNullOrEmpty(client.hostname))
        {
            retVal.Add(client.hostname);
        }
        else if (client.state == ClientState.Connected && string.IsNullOrEmpty(client.IP))
        {
            retVal.Add(Ixledor.LibTongue.Properties.Resources.ClientRow_getPeerInfoArray__Connecting____);
        }

        if ((client.state == ClientState.Connected || client.state == ClientState.Blocked))
        {
            // The IP is listed only for Connected or Blocked clients. Away clients show it only in
            // the tooltip.
            if (!string.IsNullOrEmpty(client.IP))
            {
                retVal.Add(client.IP);
            }
        }

        if (!string.IsNullOrEmpty(client.vendor))
        {
            retVal.Add(client.vendor);
        }

        if (!string.IsNullOrEmpty(client.MacString))
        {
            retVal.Add(client.MacString);
        }

        return retVal;
    }

    private void refreshIcon()
    {
        using (new SmartLock (fileName+"->refreshIcon", lockNames, 5000))
        {
            try
            {
                // The icon is loaded from an embedded resource named by a fixed prefix plus
                // client.icon. A missing resource makes the Bitmap constructor throw, which is
                // logged, and the previous image stays.
                if (client.icon != null && client.icon != string.Empty)
                {
                    Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Images_Resources.Peer_Icons_Prefix + client.icon);
                    pxIcon.Image = new Bitmap(iconStream);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception setting icon = " + client.icon + " mac=" + client.MacString, ex);
            }
            List<string> peerInfo = GetPeerInfoLines(client);
            // This text fills the access-icon tooltips. It falls back to a generic phrase when the
            // client has no peer-info lines.
            String mainDisplay = peerInfo.Count > 0 ? peerInfo[0] : Ixledor.LibTongue.Properties.Resources.ClientRow_setupIcon_this_client;
            try
            {
                // Each access icon is visible only while that access is off, offering to enable
                // it. When access is on, the image and a disable tooltip are set but the icon is
                // hidden. Blocked clients hide both icons. Null accessRights throws here, and the
                // catch hides the icon.
                if (client.state == ClientState.Blocked)
                {
                    pxActionAccessInternet.Visible = false;
                }
                else if (client.accessRights.Internet)
                {
                    pxActionAccessInternet.Image = ThemeProvider.GetTheme().AccessInternetEnabled;
                    toolTip.SetToolTip(pxActionAccessInternet, string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_setupIcon_Double_Click_to_disable_Internet_access_for_, mainDisplay));
                    pxActionAccessInternet.Visible = false;
                }
                else
                {
                    pxActionAccessInternet.Image = ThemeProvider.GetTheme().AccessInternetDisabled;
                    toolTip.SetToolTip(pxActionAccessInternet, string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_setupIcon_Double_Click_to_enable_Internet_access_for_, mainDisplay));
                    pxActionAccessInternet.Visible = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception setting pxActionAccessInternet", ex);
                pxActionAccessInternet.Visible = false;
            }
            try
            {
                if (client.state == ClientState.Blocked)
                {
                    pxActionAccessLocal.Visible = false;
                }
                else if (client.accessRights.Local)
                {
                    pxActionAccessLocal.Image = ThemeProvider.GetTheme().AccessLocalEnabled;
                    toolTip.SetToolTip(pxActionAccessLocal, string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_setupIcon_DoubleClick_to_disable_local_network_access_for_, mainDisplay));
                    pxActionAccessLocal.Visible = false;
                }
                else
                {
                    pxActionAccessLocal.Image = ThemeProvider.GetTheme().AccessLocalDisabled;
                    toolTip.SetToolTip(pxActionAccessLocal, string.Format(Ixledor.LibTongue.Properties.Resources.ClientRow_setupIcon_Double_Click_to_enable_local_network_access_for_, mainDisplay));
                    pxActionAccessLocal.Visible = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception setting pxActionAccessLocal", ex);
                pxActionAccessLocal.Visible = false;
            }
        }
    }

    public ListPanel GetHeaderPanel()
    {
        return peerPanel;
    }

    public ListPanel GetDetailsPanel()
    {
        return tblTabs;
    }

    private void pxActionAccessLocal_DoubleClick(object sender, EventArgs e)
    {
        contextPeersAccessLocal_Click(sender, e);
    }

    private void pxActionAccessInternet_DoubleClick(object sender, EventArgs e)
    {
        contextPeersAccessInternet_Click(sender, e);
    }

    ///<Summary>Orders rows by their display name.</Summary>
    public int CompareTo(object obj)
    {
        // Returns -1 when the other object is not a ClientRow, has no client data in Tag, or
        // either side has no peer-info lines. Otherwise the first lines, usually display names,
        // are compared with string.CompareTo, which uses the current culture.
        ClientRow row = obj as ClientRow;
        if (row == null)
        {
            return -1;
        }
        IxledorNOWClientData disr_client_dat = row.Tag as IxledorNOWClientData;
        if (disr_client_dat == null)
        {
            return -1;
        }
        List<String> peerInfoOtherw = GetPeerInfoLines(disr_client_dat);
        List<String> peerInfoMinew = GetPeerInfoLines(client);

        if (peerInfoOtherw.Count < 1 || peerInfoMinew.Count < 1)
        {
            return -1;
        }

        return peerInfoMinew[0].CompareTo(peerInfoOtherw[0]);
    }

    private void contextPeersRemove_Click(object sender, EventArgs e)
    {
        // Removal happens only if the main form accepts it. The background worker is started only
        // when the row sits inside a ClientStatusBox; otherwise nothing further happens after
        // removal. Any exception shows an error dialog with a fixed error code.
        using (new Ixledor.Library.Threading.SmartLock(fileName + "-> contextPeersRemove_Click", lockNames, 5000))
        {
            try
            {
                log.Debug("Right Clicking and Pressing Remove Peer For Mac = '" + (client == null ? nullString : client.hostname));
                if (MainForm.GetInstance().RemoveClientData(client))
                {
                    RowWorker worker = new RowWorker();
                    worker.row = this;
                    worker.statusBox = getClientStatusBox();
                    if (worker.statusBox != null)
                    {
                        // A background thread does not keep the process alive on exit. The
                        // thread's own id is appended to its name.
                        Thread thread = new Thread(new ThreadStart(worker.Run));
                        thread.IsBackground = true;
                        thread.Name = "ClientRowRemove-" + thread.ManagedThreadId;
                        thread.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Errors error = new Errors();
                error.errorText = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeersRemove_Click_1_Could_not_remove_peer;
                error.errorCode = 0xCF105001;
                ErrorReporter.ShowErrorForException(error, Ixledor.LibTongue.Properties.Resources.Error, log, ex, null);
            }
        }
    }

    private ClientStatusBox getClientStatusBox()
    {
        // Walks up the parent chain and returns the nearest ClientStatusBox, or null when the row
        // is not hosted in one.
        for (Control c = this.Parent; c != null; c = c.Parent)
        {
            if ((c) is ClientStatusBox)
            {
                return c as ClientStatusBox;
            }
        }
        return null;
    }

    private void contextPeers_Opening(object sender, CancelEventArgs e)
    {
        // Remove is offered only for Away clients; Connected, Blocked and other states hide it.
        if (client.state == ClientState.Connected)
        {
            removeMenuItem.Enabled = false;
            removeMenuItem.Visible = false;
        }
        else if (client.state == ClientState.Away)
        {
            removeMenuItem.Enabled = true;
            removeMenuItem.Visible = true;
        }
        else
        {
            removeMenuItem.Enabled = false;
            removeMenuItem.Visible = false;
        }
        if (client.state == ClientState.Blocked)
        {
            contextPeersRename.Enabled = false;
            contextPeersRename.Visible = false;
        }
        else
        {
            contextPeersRename.Enabled = true;
            contextPeersRename.Visible = true;
        }
        // For non-Blocked clients the access item texts flip with the current rights. Null rights
        // count as off and show the enable wording.
        if (client.state == ClientState.Blocked)
        {
            internetMenuItem.Enabled = false;
            internetMenuItem.Visible = false;
            contextPeersAccessLocal.Enabled = false;
            contextPeersAccessLocal.Visible = false;
        }
        else
        {
            internetMenuItem.Enabled = true;
            internetMenuItem.Visible = true;
            contextPeersAccessLocal.Enabled = true;
            contextPeersAccessLocal.Visible = true;

            if (client.accessRights != null && client.accessRights.Internet)
            {
                internetMenuItem.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Disable_Internet_Access;
            }
            else
            {
                internetMenuItem.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Enable_Internet_Access;
            }
            if (client.accessRights != null && client.accessRights.Local)
            {
                contextPeersAccessLocal.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Disable_Local_Access;
            }
            else
            {
                contextPeersAccessLocal.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Enable_Local_Access;
            }
        }
        if ((client.state == ClientState.Connected || client.state == ClientState.Blocked) && !string.IsNullOrEmpty(client.IP))
        {
            contextPeersCopyIP.Enabled = true;
            contextPeersCopyIP.Visible = true;
        }
        else
        {
            contextPeersCopyIP.Enabled = false;
            contextPeersCopyIP.Visible = false;
        }
        // Static IP is shown for Connected or Away clients. It is enabled only when the
        // catalogue's first filter with Order 16 accepts the product. With no such filter it stays
        // disabled, and its text gets the main form's max-feature message appended.
        if (client.state == ClientState.Connected || client.state == ClientState.Away)
        {
            ProductBase product = ProductCatalog.LoadFromResource();
            int staticIpFeatureOrder = 16;
            bool staticIpAllowed = false;
            foreach (PrioritizedFilter filter in product.Products)
            {
                if (filter.Order == staticIpFeatureOrder)
                {
                    staticIpAllowed = filter.Filter(product);
                    break;
                }
            }

            if (staticIpAllowed)
            {
                contextPeersStaticIP.Enabled = true;
                contextPeersStaticIP.Visible = true;
                contextPeersStaticIP.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Set_Static_IP_Address;
            }
            else
            {
                contextPeersStaticIP.Enabled = false;
                contextPeersStaticIP.Visible = true;
                contextPeersStaticIP.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeers_Opening_Set_Static_IP_Address + MainForm.GetMaxFeatureMessage();
            }
        }
        else
        {
            contextPeersStaticIP.Enabled = false;
            contextPeersStaticIP.Visible = false;
        }
        // The bridged check runs last, so it overrides the static-IP visibility set above and also
        // disables the gaming-mode submenu.
        if (MainForm.GetInstance().GetHotspotSettings().bridged)
        {
            contextPeersStaticIP.Enabled = false;
            contextPeersStaticIP.Visible = false;
            contextPeersGamingModeType.Enabled = false;
        }
        else
        {
            contextPeersGamingModeType.Enabled = true;
            // Each case checks the item whose click handler sets that type: ByPassForced checks
            // menuGamingModeOff, and Off checks menuGamingModeByPassForced. An unlisted type
            // leaves the checks as they were.
            switch (client.GamingModeType)
            {
                case ActionType.Auto:
                    menuGamingModeAuto.Checked = true;
                    menuGamingModeOff.Checked = false;
                    menuGamingModeDualForced.Checked = false;
                    menuGamingModeSingleForced.Checked = false;
                    menuGamingModeByPassForced.Checked = false;
                    break;
                case ActionType.ByPassForced:
                    menuGamingModeAuto.Checked = false;
                    menuGamingModeOff.Checked = true;
                    menuGamingModeDualForced.Checked = false;
                    menuGamingModeSingleForced.Checked = false;
                    menuGamingModeByPassForced.Checked = false;
                    break;
                case ActionType.DualForced:
                    menuGamingModeAuto.Checked = false;
                    menuGamingModeOff.Checked = false;
                    menuGamingModeDualForced.Checked = true;
                    menuGamingModeSingleForced.Checked = false;
                    menuGamingModeByPassForced.Checked = false;
                    break;
                case ActionType.SingleForced:
                    menuGamingModeAuto.Checked = false;
                    menuGamingModeOff.Checked = false;
                    menuGamingModeDualForced.Checked = false;
                    menuGamingModeSingleForced.Checked = true;
                    menuGamingModeByPassForced.Checked = false;
                    break;
                case ActionType.Off:
                    menuGamingModeAuto.Checked = false;
                    menuGamingModeOff.Checked = false;
                    menuGamingModeDualForced.Checked = false;
                    menuGamingModeSingleForced.Checked = false;
                    menuGamingModeByPassForced.Checked = true;
                    break;
                default:
                    break;
            }
        }
    }

    protected override void OnRowActivated(object sender, EventArgs e)
    {
        // Dead rows ignore activation. Otherwise the nearest ClientStatusBox's data object is
        // asked about removing this client; rows outside a status box do nothing.
        if (isDead())
        {
            return;
        }
        Control c;
        for (c = this.Parent; c != null; c = c.Parent)
        {
            if (c is ClientStatusBox)
            {
                ((ClientStatusBox)c).Data().wantToRemoveRow(client);
                return;
            }
        }
    }

    /// <summary>
    /// The main form is told the opposite of the current Internet right before the local flag is
    /// flipped. If that call throws, the flag keeps its old value and an error dialog is shown.
    /// Null accessRights also ends in that dialog.
    /// </summary>
    private void contextPeersAccessInternet_Click(object sender, EventArgs e)
    {
        using (new Ixledor.Library.Threading.SmartLock(fileName + "-> contextPeersAccessInternet_Click", lockNames, 5000))
        {
            try
            {
                log.Debug("Resolving AccessInternet for client mac = '" + (client == null ? nullString : client.hostname));
                MainForm.GetInstance().SetClientInternetAccess(client, !client.accessRights.Internet);
                client.accessRights.Internet = !client.accessRights.Internet;
                refreshIcon();
                CrashReporter.ReportVerbose();
            }
            catch (Exception ex)
            {
                Errors error = new Errors();
                error.errorText = Ixledor.LibTongue.Properties.Resources.ClientRow_contextPeersAccessInternet_Click_Could_not_toggle_access_internet;
                error.errorCode = 0xCF105002;
                ErrorReporter.ShowErrorForException(error, Ixledor.LibTongue.Properties.Resources.Error, log, ex, null);
            }
        }
    }

    ///<Summary>SetFirewallLocalAccess</Summary>
    private void contextPeersAccessLocal_Click(object sender, EventArgs e)
    {
        // Same order as the Internet toggle: call the main form first, then flip the Local flag,
        // then redraw the icons.
        using (new Ixledor.Library.Threading.SmartLock(fileName + "-> contextPeersAccessLocal_Click", lockNames, 5000))
        {
            try
            {
                log.Debug("Resolving AccessLocalNetwork for client mac = '" + (client == null ? nullString : client.hostname));
                MainForm.GetInstance().SetClientLocalAccess(client, !client.accessRights.Local);
                client.accessRights.Local = !client.accessRights.Local;
                refreshIcon();
                CrashReporter.ReportTrace();
            }
            catch (Exception ex)
            {
                Errors error = new Errors();
                error.errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_UI_PEER_BLOCK;
                error.errorCode = 0xCF105002;
                ErrorReporter.ShowErrorForException(error, Ixledor.LibTongue.Properties.Resources.Error, log, ex, null);
            }
        }
    }

    private void contextPeersRename_Click(object sender, EventArgs e)
    {
        // The dialog is prefilled with the display name, or the hostname when the display name is
        // the empty string. A null display name is passed as is. An empty result leaves the name
        // unchanged.
        using (RenameDialog rename = new RenameDialog(client.displayName == string.Empty?client.hostname:client.displayName))
        {
            rename.ShowDialog();
            if (!rename.NewName.Equals(string.Empty))
            {
                nameChanged(rename.NewName);
            }
        }
    }

    void ClientRow_DragDrop(object sender, DragEventArgs e)
    {
    }

    void ClientRow_DragEnter(object sender, DragEventArgs e)
    {
        // Dropping is refused: DragEnter reports no effect, and refreshInfo keeps AllowDrop false.
        e.Effect = DragDropEffects.None;
    }

    void ClientRow_DragLeave(object sender, EventArgs e)
    {
    }

    void ClientRow_DragOver(object sender, DragEventArgs e)
    {
    }

    void ClientRow_GiveFeedback(object sender, GiveFeedbackEventArgs e)
    {
        // Default cursors are used unless the effect is Copy.
        e.UseDefaultCursors = (e.Effect != DragDropEffects.Copy);
    }

    void ClientRow_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
    }

    private void contextPeersStaticIP_Click(object sender, EventArgs e)
    {
        // The modal dialog gets the row's client object and is disposed when it closes.
        using (ClientStaticIpDialog staticIpDialog = new ClientStaticIpDialog(client))
        {
            staticIpDialog.ShowDialog();
        }
    }

    private void pxIcon_DoubleClick(object sender, EventArgs e)
    {
        // Also wired to the copy-IP menu item. Clipboard.SetText throws for a null or empty
        // string, and that is logged.
        try
        {
            Clipboard.SetText(client.IP);
        }
        catch (Exception ex)
        {
            log.Error("Exception copying IP to Clipboard", ex);
        }
    }

    ///<Summary>Refreshes the tooltip when the mouse enters the row.</Summary>
    void ClientRow_MouseEnter(object sender, EventArgs e)
    {
        refreshToolTip();
    }

    public IxledorNOWClientData GetClientData()
    {
        // Returns null when Tag does not hold client data.
        return this.Tag as IxledorNOWClientData;
    }

    internal void ApplySpeedAndUsage(IxledorNOWClientData newClient)
    {
        // The four values are copied unconditionally and only the usage view is redrawn; name,
        // icon and tooltip are not. Each call for a Connected client adds one chart point per
        // series.
        this.client.SpeedKbpsDownload = newClient.SpeedKbpsDownload;
        this.client.SpeedKbpsUpload = newClient.SpeedKbpsUpload;
        this.client.UsageBytesDownload = newClient.UsageBytesDownload;
        this.client.UsageBytesUpload = newClient.UsageBytesUpload;
        refreshUsageData();
    }

    /// <summary>
    /// Signature used with Invoke by the refresh methods so they can re-enter on the UI thread.
    /// </summary>
    private delegate void UpdateAction();

    private void setGamingModeType(ActionType gamingModeType)
    {
        // A new service client is created for each call. The local type changes only after the
        // service call returns, and failures are only logged. The menu checks update the next time
        // the menu opens.
        IxledorWCFClient cc = null;
        try
        {
            cc = new IxledorWCFClient();
            cc.SetClientGamingModeType(client, gamingModeType);
            this.client.GamingModeType = gamingModeType;
        }
        catch (Exception ex)
        {
            log.Error("Error setting client gaming mode type", ex);
        }
        finally { try { if (cc != null) { cc.Close(); cc = null; } } catch (Exception) { if (cc != null) { cc.Abort(); cc = null; } } }
    }

    private void menuGamingModeDualForcedSingle_Click(object sender, EventArgs e)
    {
        // Wired to menuGamingModeSingleForced, the item whose text reads "Dual Download".
        setGamingModeType(ActionType.SingleForced);
    }

    private void menuGamingModeSingleForcedDual_Click(object sender, EventArgs e)
    {
        // Wired to menuGamingModeDualForced, the item whose text reads "Single Download".
        setGamingModeType(ActionType.DualForced);
    }

    private void menuGamingModeByPassForced_Click(object sender, EventArgs e)
    {
        setGamingModeType(ActionType.Off);
    }

    private void menuGamingModeAuto_Click(object sender, EventArgs e)
    {
        setGamingModeType(ActionType.Auto);
    }

    private void menuGamingModeOff_Click(object sender, EventArgs e)
    {
        setGamingModeType(ActionType.ByPassForced);
    }

    protected override void Dispose(bool b)
    {
        // components owns the image list and the context menu, which are created with it, so they
        // are released only on an explicit dispose.
        if (b && components != null)
            components.Dispose();
        base.Dispose(b);
    }

    #region Generated Code
    private IContainer components;
    protected ImageList imageList;
    private ContextMenuStrip contextPeers;
    private ListPanel peerPanel;
    private ListPanel tblTabs;
    protected ToolStripMenuItem removeMenuItem, internetMenuItem;
    ToolStripMenuItem contextPeersAccessLocal, contextPeersCopyIP, contextPeersRename;
    ToolStripMenuItem contextPeersStaticIP, contextPeersGamingModeType;
    ToolStripMenuItem menuGamingModeAuto, menuGamingModeOff, menuGamingModeDualForced, menuGamingModeSingleForced, menuGamingModeByPassForced;

    /// <summary>
    /// These are created at field initialisation and laid out by refreshThin, not by
    /// InitializeComponent.
    /// </summary>
    TableLayoutPanel tblUsageDataThick = new TableLayoutPanel();
    Label lblSpeedDownload = new Label();
    Label lblSpeedUpload = new Label();
    TableLayoutPanel tblTotals = new TableLayoutPanel();
    Label lblUsageDownload = new Label();
    Label lblUsageUpload = new Label();
    Chart chartGraph = new Chart();

    /// <summary>
    /// The chart shows the last 2 minutes and keeps 3, so the oldest minute of points stays
    /// off-screen.
    /// </summary>
    private readonly int BAR_MINUTES_HIDDEN = 2;
    private readonly int BAR_MINUTES = 3;

    /// <summary>
    /// Creates the context menu and gaming-mode submenu and wires each item's click handler. It
    /// also sets up the header and details panels and hooks the drag handlers. Layout is suspended
    /// so the changes are applied once at the end.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.contextPeers = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.contextPeersRename = new System.Windows.Forms.ToolStripMenuItem();
        this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.internetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.contextPeersAccessLocal = new System.Windows.Forms.ToolStripMenuItem();
        this.contextPeersCopyIP = new System.Windows.Forms.ToolStripMenuItem();
        this.contextPeersStaticIP = new System.Windows.Forms.ToolStripMenuItem();
        this.contextPeersGamingModeType = new System.Windows.Forms.ToolStripMenuItem();
        this.peerPanel = new Ixledor.UiElements.ListPanel();
        this.tblTabs = new Ixledor.UiElements.ListPanel();
        this.menuGamingModeOff = new System.Windows.Forms.ToolStripMenuItem();
        this.menuGamingModeAuto = new System.Windows.Forms.ToolStripMenuItem();
        this.menuGamingModeDualForced = new System.Windows.Forms.ToolStripMenuItem();
        this.menuGamingModeSingleForced = new System.Windows.Forms.ToolStripMenuItem();
        this.menuGamingModeByPassForced = new System.Windows.Forms.ToolStripMenuItem();
        this.contextPeers.SuspendLayout();
        this.SuspendLayout();
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
        this.imageList.ImageSize = new System.Drawing.Size(16, 16);
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.contextPeers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.contextPeersRename,
        this.removeMenuItem,
        this.internetMenuItem,
        this.contextPeersAccessLocal,
        this.contextPeersCopyIP,
        this.contextPeersStaticIP,
        this.contextPeersGamingModeType});
        this.contextPeers.Name = "contextPeers";
        this.contextPeers.Size = new System.Drawing.Size(161, 114);
        this.contextPeers.Opening += new System.ComponentModel.CancelEventHandler(this.contextPeers_Opening);
        this.contextPeersRename.Name = "contextPeersRename";
        this.contextPeersRename.Size = new System.Drawing.Size(160, 22);
        this.contextPeersRename.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_Rename;
        this.contextPeersRename.Click += new System.EventHandler(this.contextPeersRename_Click);
        this.removeMenuItem.Name = "contextPeersRemove";
        this.removeMenuItem.Size = new System.Drawing.Size(160, 22);
        this.removeMenuItem.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_Remove;
        this.removeMenuItem.Click += new System.EventHandler(this.contextPeersRemove_Click);
        this.internetMenuItem.Name = "contextPeersAccessInternet";
        this.internetMenuItem.Size = new System.Drawing.Size(160, 22);
        this.internetMenuItem.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_AccessInternet;
        this.internetMenuItem.Click += new System.EventHandler(this.contextPeersAccessInternet_Click);
        this.contextPeersAccessLocal.Name = "contextPeersAccessLocal";
        this.contextPeersAccessLocal.Size = new System.Drawing.Size(160, 22);
        this.contextPeersAccessLocal.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_AccessLocal;
        this.contextPeersAccessLocal.Click += new System.EventHandler(this.contextPeersAccessLocal_Click);
        this.contextPeersCopyIP.Name = "contextPeersCopyIP";
        this.contextPeersCopyIP.Size = new System.Drawing.Size(160, 22);
        this.contextPeersCopyIP.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_CopyIPAddress;
        this.contextPeersCopyIP.Click += new System.EventHandler(this.pxIcon_DoubleClick);
        this.contextPeersStaticIP.Name = "contextPeersStaticIP";
        this.contextPeersStaticIP.Size = new System.Drawing.Size(160, 22);
        this.contextPeersStaticIP.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_SetStaticIP;
        this.contextPeersStaticIP.Click += new System.EventHandler(this.contextPeersStaticIP_Click);
        this.contextPeersGamingModeType.Name = "contextPeersGamingModeType";
        this.contextPeersGamingModeType.Size = new System.Drawing.Size(160, 22);
        this.contextPeersGamingModeType.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_GamingMode;
        this.contextPeersGamingModeType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuGamingModeAuto,
        this.menuGamingModeOff,
        this.menuGamingModeDualForced,
        this.menuGamingModeSingleForced,
        this.menuGamingModeByPassForced});
        this.menuGamingModeAuto.Name = "menuGamingModeAuto";
        this.menuGamingModeAuto.Size = new System.Drawing.Size(160, 22);
        this.menuGamingModeAuto.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_GamingMode_Auto;
        this.menuGamingModeAuto.Click += new System.EventHandler(this.menuGamingModeAuto_Click);
        this.menuGamingModeOff.Name = "menuGamingModeOff";
        this.menuGamingModeOff.Size = new System.Drawing.Size(160, 22);
        this.menuGamingModeOff.Text = Ixledor.LibTongue.Properties.Resources.ClientRow_GamingMode_Never;
        this.menuGamingModeOff.Click += new System.EventHandler(this.menuGamingModeOff_Click);
        this.menuGamingModeDualForced.Name = "menuGamingModeDualForced";
        this.menuGamingModeDualForced.Size = new System.Drawing.Size(160, 22);
        this.menuGamingModeDualForced.Text = "Single Download";
        this.menuGamingModeDualForced.Click += new System.EventHandler(this.menuGamingModeSingleForcedDual_Click);
        this.menuGamingModeSingleForced.Name = "menuGamingModeSingleForced";
        this.menuGamingModeSingleForced.Size = new System.Drawing.Size(160, 22);
        this.menuGamingModeSingleForced.Text = "Dual Download";
        this.menuGamingModeSingleForced.Click += new System.EventHandler(this.menuGamingModeDualForcedSingle_Click);
        this.menuGamingModeByPassForced.Name = "menuGamingModeSingleForced";
        this.menuGamingModeByPassForced.Size = new System.Drawing.Size(160, 22);
        this.menuGamingModeByPassForced.Text = "Optimize live stream";
        this.menuGamingModeByPassForced.Click += new System.EventHandler(this.menuGamingModeByPassForced_Click);
        this.peerPanel.AutoSize = true;
        this.peerPanel.ColumnCount = 1;
        this.peerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.peerPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.peerPanel.Location = new System.Drawing.Point(0, 0);
        this.peerPanel.Name = "tblPeersDisplay";
        this.peerPanel.Size = new System.Drawing.Size(200, 100);
        this.peerPanel.Sorted = true;
        this.peerPanel.TabIndex = 0;
        this.tblTabs.AutoSize = true;
        this.tblTabs.ColumnCount = 1;
        this.tblTabs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tblTabs.Dock = System.Windows.Forms.DockStyle.Top;
        this.tblTabs.Location = new System.Drawing.Point(0, 0);
        this.tblTabs.Name = "tblTabMain";
        this.tblTabs.Size = new System.Drawing.Size(200, 100);
        this.tblTabs.Sorted = true;
        this.tblTabs.TabIndex = 0;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ContextMenuStrip = this.contextPeers;
        this.MinimumSize = new System.Drawing.Size(150, 42);
        this.Name = "DisplayClientRow";
        this.Size = new System.Drawing.Size(206, 42);
        this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.ClientRow_QueryContinueDrag);
        this.DragOver += new System.Windows.Forms.DragEventHandler(this.ClientRow_DragOver);
        this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ClientRow_DragDrop);
        this.DragLeave += new System.EventHandler(this.ClientRow_DragLeave);
        this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ClientRow_DragEnter);
        this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.ClientRow_GiveFeedback);
        this.contextPeers.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion

    private sealed partial class RowWorker
    {
        /// <summary>
        /// Set by contextPeersRemove_Click before its background thread runs worker.Run; statusBox
        /// is never null at that point.
        /// </summary>
        public ClientStatusBox statusBox;
        public ClientRow row;
    }
}
