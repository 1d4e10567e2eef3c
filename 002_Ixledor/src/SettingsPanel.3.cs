/*
 * Validates the settings panel's hotspot configuration and rebuilds its saved-profile drop-down.
 * ValidateSsid and ValidateBridge read control values and show messages through
 * ShowAccessPointError, ShowGeneralError and ShowPortError. They clear those messages again in
 * their finally blocks, and they can only raise the shared ref error flag, never lower it. Each
 * Apply* method starts with a fresh flag and fresh message strings, runs a fixed subset of checks
 * in a fixed order, and then calls UpdateSaveState. If any step throws, it reports a coded error
 * and shows the main form's error indicator. RefreshProfileList fills ProfileComboBox from saved
 * profiles, picks a selection and sizes the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Ixledor;
using Ixledor.Methods;
using Ixledor.NAT.Interfaces;
using Ixledor.ServiceComms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using Ixledor.Library;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using log4net;
using LibTongue = Ixledor.LibTongue;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;

/// <summary>
/// A User Control Panel dedicated for settings.
/// </summary>
internal sealed partial class SettingsPanel : UserControl
{
    /// <summary>
    /// Win32 user32 import that looks up a top-level window by class name and window title,
    /// returning IntPtr.Zero when no window matches.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string className, string windowName);

    /// <summary>
    /// Win32 import that searches the child windows of parent, starting after childAfter, by class
    /// name and window title.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindowEx", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);

    /// <summary>
    /// Win32 import of the ANSI entry point that queues a message to a window's thread and returns
    /// without waiting for it to be handled.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "PostMessageA")]
    private static extern bool PostMessageA(IntPtr hWnd, uint msg, int wParam, int lParam);

    /// <summary>
    /// Win32 import that delivers a message to a window and blocks until its window procedure has
    /// processed it.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

    #region SSID/Password Section

    /// <summary>
    /// Will analyze the ssid and pass to see if they are valid for the mode.
    /// </summary>
    /// <param name="error"></param>
    /// <param name="errorextended"></param>
    /// <param name="errorextendedextended"></param>
    private void ValidateSsid(ref bool error, ref string errorextended, ref string errorextendedextended)
    {
        // This method never sets this flag, so it stays false and the finally block clears the
        // secondary error on every path.
        bool generalsettingserror = false;
        bool ssiderror = false;
        // Every return inside this try still runs the finally block, so each exit either raises
        // the caller's error flag or clears the access point error.
        try
        {
            // A disabled text box skips all checks, but the finally block still runs with no error
            // and clears both message areas.
            if (!ProtectedTextBox.Enabled) return;
            string text = this.ProtectedTextBox.Text;
         
            // The SSID is only checked when its check box is ticked; otherwise no error is raised
            // and the messages are cleared.
            if (this.SsidCheckBox.Checked)
            {
                // An empty SSID shows the short and long messages, and returning with ssiderror
                // set makes the finally block raise the caller's error flag.
                if (text.Length < 1)
                {
                    errorextended = LibTongue.Properties.Resources.SettingsPanel_SSID_Empty;
                    ShowAccessPointError(LibTongue.Properties.Resources.SettingsPanel_SSID_EmptySHort, errorextended, null);
                    ssiderror = true;
                    return;
                }
                else
                {
                    // An SSID over the byte limit is shortened in place rather than rejected, so
                    // the box always ends up holding a value that fits.
                    string p2 = TruncateSsid(text);
                    if (!text.Equals(p2))
                    {
                        ProtectedTextBox.Text = p2;
                        text = p2;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception during the check is logged under the name "VerifySSIDAndPassword" and
            // shown as an unknown error in the access point area.
            errorextended = LibTongue.Properties.Resources.SettingsPanel_SSID_Error;
            logger.Error("VerifySSIDAndPassword", e);
            ShowAccessPointError(LibTongue.Properties.Resources.SettingsPanel_Unknown, errorextended, null);
            ssiderror = true;
            return;
        }
        finally
        {
            // The flag is only ever set to true here and never reset, so a failure from an earlier
            // check in the same Apply run survives.
            if (ssiderror)
            {
                error = true;
            }
            else
            {
                ShowAccessPointError(null, null, null);
            }
            if (!generalsettingserror)
            {
                ShowSecondaryError(null, null, null);
            }
        }
    }

    /// <summary>
    /// Returns the SSID cut to at most 32 UTF-8 bytes without splitting a character.
    /// </summary>
    private static string TruncateSsid(string ssid)
    {
        // The IEEE 802.11 SSID field holds at most 32 octets, so the length is measured in UTF-8
        // bytes rather than in chars.
        int max = 32;//32 bytes are the limit.
        // Fast path: a string that already fits is returned unchanged, which is what lets the
        // caller detect that no truncation happened.
        if (Encoding.UTF8.GetByteCount(ssid) <= max)
            return ssid;

        int byteCount = 0;
        var builder = new StringBuilder();
        // Walks text elements (grapheme clusters) so that a surrogate pair or a base letter with
        // combining marks is kept or dropped as a whole.
        var enumerator = StringInfo.GetTextElementEnumerator(ssid);
        while (enumerator.MoveNext())
        {
            string c = enumerator.GetTextElement();
            int bytesNeeded = Encoding.UTF8.GetByteCount(c);
            // Stops at the first element that would overflow. For example, 31 ASCII letters
            // followed by "é" (2 bytes) give 31 + 2 = 33 > 32, so the result is the 31 letters
            // alone.
            if (byteCount + bytesNeeded > max)
                break;
            builder.Append(c);
            byteCount += bytesNeeded;
        }
        return builder.ToString();
    }

    #endregion

    #region Bridge Section

    /// <summary>
    /// Will verify the Bridge Selection..
    /// </summary>
    /// <param name="error"></param>
    /// <param name="errorextended"></param>
    /// <param name="errorextendedextended"></param>
    private void ValidateBridge(ref bool error, ref string errorextended, ref string errorextendedextended)
    {
        // bridgeselectionerrory marks a blocking bridge problem that raises the caller's flag;
        // generalconnectionerrory only keeps the port warning on screen.
        bool bridgeselectionerrory = false;
        bool generalconnectionerrory = false;
        try
        {
            // Bridge checks only apply when the selected network is the current one; otherwise the
            // early return lets the finally block clear the general and port messages.
            if (!GetSelectedNetworkName().Equals(CurrentNetworkName))
                return;
            //Verify that Bridge mode is Available
            var serviceUi = ActionRequest.Create();
            // Asks the service whether bridge sharing mode is supported for the current driver
            // before looking at the chosen adapter.
            if (!serviceUi.RunCommandWithBooleanResult(New.Modes_SharingMode(serviceUi.DriverInfo), SharingMode.Bridge))
            {
                // The long message joins the unavailability text with the upgrade message, while
                // the short message is the upgrade message alone.
                errorextended = string.Concat(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, AppShell.GetUpgradeMessage());
                ShowGeneralError(AppShell.GetUpgradeMessage(), errorextended, null);
                bridgeselectionerrory = true;
                return;
            }
            // With nothing selected, no error is raised and both message areas are cleared.
            if (BridgeComboBox.SelectedItem != null)
            {
                var itm = (ImagedComboBoxItem)this.BridgeComboBox.SelectedItem;
                if (itm != null)
                {
                    //Check for special values
                    string s = itm.Tag as string;
                    // A string tag marks a placeholder entry rather than a real adapter; the Auto
                    // and NoInternet placeholders cannot be bridged.
                    if (s != null)
                    {
                        if (s == HiddenStates.Auto)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Auto;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        if (s == HiddenStates.NoInternet)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_NoInet;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                    }
                    //Verify if match is identitified.
                    if (IsSpeedifyInterface(itm.Text.ToString()))
                    {
                        errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Speedify;
                        ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                        bridgeselectionerrory = true;
                        return;
                    }
                    // A string tag yields null here, so the adapter state checks below run only
                    // for entries that carry InterfaceData.
                    var interf = itm.Tag as InterfaceData;
                    if (interf != null)
                    {
                        // The disabled, connecting/disconnecting and refresh states all report the
                        // same Disconnected message, because the link is not usable at that
                        // moment.
                        if (interf.State == InterfaceState.Disabled)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Disconnected;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        if (interf.State == InterfaceState.Connecting ||
                            interf.State == InterfaceState.Disconnecting)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Disconnected;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        if (interf.State == InterfaceState.Refresh)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Disconnected;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        //Verify Unable to Confirm Connection Right Now.
                        if (interf.Type == InterfaceType.Wifi &&
                            interf.ExtraData != null &&
                            interf.ExtraData.wii != null &&
                            interf.ExtraData.wii.Channel == -1)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Disconnected;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        var tyme = interf.Type;
                        //Verify Mobile.
                        if (tyme == InterfaceType.Wwan ||
                            tyme == InterfaceType.USB ||
                            tyme == InterfaceType.Cellular)
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Mobile;
                            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Bridge_Unavailable, errorextended, null);
                            bridgeselectionerrory = true;
                            return;
                        }
                        //Verify Public IP
                        //Thats probably NOT going to be all. There's a CGNAT Range 100.64.0.0/10 that should be ok, and we don't handle double-natted situations.
                        if (!IpFunctions.IsPrivateIpRange(interf.Ip))
                        {
                            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Public;
                            ShowPortError(LibTongue.Properties.Resources.SettingsPanel_Bridge_PublicShort, errorextended,
                                null);
                            generalconnectionerrory = true;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception is logged under the name "VerifyBridgeSelection" and treated as a
            // blocking bridge error.
            errorextended = LibTongue.Properties.Resources.SettingsPanel_Bridge_Error;
            logger.Error("VerifyBridgeSelection", e);
            ShowGeneralError(LibTongue.Properties.Resources.SettingsPanel_Unknown, errorextended, null);
            bridgeselectionerrory = true;
            return;
        }
        finally
        {
            // The port message is cleared only when no public-address warning was raised, so that
            // warning stays visible even when the general message is cleared.
            if (bridgeselectionerrory)
            {
                error = true;
            }
            else
            {
                ShowGeneralError(null, null, null);
            }
            if (!generalconnectionerrory)
            {
                ShowPortError(null, null, null);
            }
        }
    }
    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyInternetSettings()
    {
        // Runs the internet check before the bridge check, both sharing one error flag and one set
        // of message strings, then refreshes the save state.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            this.CheckInternetState(ref error, ref es, ref i);
            ValidateBridge(ref error, ref es, ref i);
            UpdateSaveState();

        }
        catch (Exception error)
        {
            // Each Apply method reports its own resource text and error code, so a logged failure
            // shows which validation group threw.
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_INET,
                errorCode = 0xCF100003U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }
    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyRepeaterSettings()
    {
        // Re-validates only the repeater section and then refreshes the save state.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            this.CheckRepeaterState(ref error, ref es, ref i);
            UpdateSaveState();

        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_REPEATER,
                errorCode = 0xCF100007U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }
    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyAllSettings()
    {
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;

            // The mode check runs first because its result decides whether the section panels are
            // hidden before the other checks run.
            CheckModeState(ref error, ref es, ref i);

            // When the mode check fails, all five section panels are hidden;
            // UpdateSectionVisibility at the end runs after every check has had its chance to
            // raise the flag.
            if (error)
            {
                bridgePanel.Visible = false;
                passwordPanel.Visible = false;
                sharePanel.Visible = false;
                ssidPanel.Visible = false;
                repeaterPanel.Visible = false;

            }
            // The remaining checks run in this order on one shared flag, and ValidateBridge and
            // ValidateSsid can only raise it, so any earlier failure carries through to the end.
            Check5GState(ref error, ref es, ref i);
            CheckPasswordState(ref error, ref es, ref i);
            CheckInternetState(ref error, ref es, ref i);
            ValidateBridge(ref error, ref es, ref i);
            CheckShareOverState(ref error, ref es, ref i);
            ValidateSsid(ref error, ref es, ref i);
            CheckRepeaterState(ref error, ref es, ref i);
            // Visibility is updated before layout, and layout before the save state, so the layout
            // works on the final set of visible sections.
            UpdateSectionVisibility();
            UpdateSectionLayout();
            UpdateSaveState();
        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_MODE,
                errorCode = 0xCF100004U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }

    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyPassphraseSettings()
    {
        // Re-validates the passphrase and then the SSID with one shared flag.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            CheckPasswordState(ref error, ref es, ref i);
            ValidateSsid(ref error, ref es, ref i);
            UpdateSaveState();
        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_PASS,
                errorCode = 0xCF100001U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }

    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyShareOverSettings()
    {
        // Runs the share-over check and then the internet check.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            CheckShareOverState(ref error, ref es, ref i);
            CheckInternetState(ref error, ref es, ref i);
            UpdateSaveState();
        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_SHAREOVER,
                errorCode = 0xCF100002U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }

    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplySsidSettings()
    {
        // Only Check5GState runs here, not ValidateSsid; the SSID text check is triggered through
        // ApplySsidCheck.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            Check5GState(ref error, ref es, ref i);
            UpdateSaveState();
        }
        catch (Exception error)
        {
            // Shares its resource text and error code 0xCF100005 with ApplySsidCheck, so the log
            // does not tell these two methods apart.
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_SSID,
                errorCode = 0xCF100005U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }
    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplyBridgeSettings()
    {
        // Re-validates only the bridge selection and then refreshes the save state.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            ValidateBridge(ref error, ref es, ref i);
            UpdateSaveState();
        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_BRIDGE,
                errorCode = 0xCF100006U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }
    /// <summary>
    /// The method for firing the validation of configurtion events.
    /// </summary>
    private void ApplySsidCheck()
    {
        // Runs only the SSID text check, which may truncate the text box contents in place.
        try
        {
            bool error = false;
            string es = string.Empty;
            string i = string.Empty;
            ValidateSsid(ref error, ref es, ref i);
            UpdateSaveState();
        }
        catch (Exception error)
        {
            ErrorReporter.ReportException(new Errors
            {
                errorText = LibTongue.Properties.Resources.ErrorNumbers_UI_CONFIG_SSID,
                errorCode = 0xCF100005U
            }, LibTongue.Properties.Resources.Error, logger, error, null, null);
            AppShell.GetMainForm().ShowErrorIndicator();
        }
    }

    #endregion

    /// <summary>
    /// Rebuilds ProfileComboBox from the saved profiles in p2 and selects the profile whose name
    /// equals v, falling back to the first item.
    /// </summary>
    private void RefreshProfileList(string v, WindowsSavedProfilesClonableProfile[] p2)
    {
        // Layout is suspended while items are cleared and re-added, and resumed at the end on both
        // the null and the non-null path.
        ProfileComboBox.SuspendLayout();
        // With p2 null, the box is left empty and its selection and drop-down width are not
        // changed.
        ProfileComboBox.Items.Clear();
        if (p2 != null)
        {

            //Look For Removed Network
            List<ImagedComboBoxItem> items = new List<ImagedComboBoxItem>(BridgeComboBox.Items.Count);
            foreach (ImagedComboBoxItem item in BridgeComboBox.Items)
            {
                items.Add(item);
            }
            foreach (ImagedComboBoxItem item in items)
            {
                // An item is kept when it has no tag or when its profile name matches one in p2;
                // an exception during the match is swallowed and leaves the item unkept.
                bool enabled = false;
                try
                {
                    var match = item;
                    if (match.Tag == null)
                    {
                        enabled = true;
                    }
                    else
                    {
                        var prfl = match.Tag as WindowsSavedProfilesClonableProfile;
                        if (prfl != null)
                        {
                            foreach (WindowsSavedProfilesClonableProfile profile in p2)
                            {
                                if (prfl.profileName.Equals(profile.profileName))
                                {
                                    enabled = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                if (!enabled)
                {
                    ProfileComboBox.Items.Remove(item);
                }
            }
            // The drop-down width starts at the bridge box's width and only grows, so it is never
            // narrower than that box.
            Graphics g = this.BridgeComboBox.CreateGraphics();
            float maximumWidth = this.BridgeComboBox.Width;
            //Now Add.
            ImagedComboBoxItem choice = null;
            foreach (WindowsSavedProfilesClonableProfile npf in p2)
            {
                // Null entries in p2 are skipped.
                if (npf == null)
                    continue;
                bool exists = false;
                // Existing items are matched to incoming profiles by profileName, not by SSID.
                foreach (ImagedComboBoxItem obj in ProfileComboBox.Items)
                {
                    if (obj == null)
                        continue;

                    var it2 = obj.Tag as WindowsSavedProfilesClonableProfile;
                    if (it2 != null)
                    {
                        if (npf.profileName.Equals(it2.profileName))
                        {
                            exists = true;
                            // Text and icon are rebuilt only when the SSID or the status has
                            // changed, and the width is measured on the bare SSID without the band
                            // suffix.
                            if (!npf.ssid.Equals(it2.ssid) || npf.Status != it2.Status)
                            {
                                //Only change if it's been updated.
                                if (npf.Status != WindowsSavedProfilesProfileConnectionStatus.Connected)
                                {
                                    // Image 1 marks an updated profile that is not currently
                                    // connected.
                                    obj.Icon = statusIcons.Images[1];
                                }
                                obj.Text = npf.ssid;
                                // The 2.4 GHz and 5 GHz statuses append a band label to the
                                // displayed SSID; other statuses show the SSID alone.
                                switch (npf.Status)
                                {
                                    case WindowsSavedProfilesProfileConnectionStatus.G24_GHz:
                                        obj.Text += LibTongue.Properties.Resources.SettingsPanel_24GHz;
                                        break;
                                    case WindowsSavedProfilesProfileConnectionStatus.G5_0_GHz:
                                        obj.Text += LibTongue.Properties.Resources.SettingsPanel_5GHz;
                                        break;
                                }

                                var c = g.MeasureString(npf.ssid, this.ProfileComboBox.Font).Width;
                                if (c > maximumWidth)
                                    maximumWidth = c;
                            }
                            // The tag is always replaced with the incoming profile, so later
                            // lookups see its latest SSID and status.
                            obj.Tag = npf;
                            if (npf.Status != WindowsSavedProfilesProfileConnectionStatus.Connected)
                            {
                                ProfileComboBox.Items.Insert(0, obj);
                            }
                            // The matching item becomes the selection target; a later match for
                            // the same name would replace it.
                            if (npf.profileName.Equals(v))
                            {
                                choice = obj;
                            }
                            break;
                        }
                    }
                }
                //Add if does not exist
                if (!exists)
                {
                    try
                    {
                        var item = new ImagedComboBoxItem();
                        item.Text = npf.ssid;
                        item.Tag = npf;
                        if (npf.Status != WindowsSavedProfilesProfileConnectionStatus.Connected)
                        {
                            item.Icon = statusIcons.Images[3];
                        }
                        else
                        {
                            item.Icon = statusIcons.Images[2];
                        }
                        switch (npf.Status)
                        {
                            case WindowsSavedProfilesProfileConnectionStatus.G24_GHz:
                                item.Text += LibTongue.Properties.Resources.SettingsPanel_24GHz;
                                break;
                            case WindowsSavedProfilesProfileConnectionStatus.G5_0_GHz:
                                item.Text += LibTongue.Properties.Resources.SettingsPanel_5GHz;
                                break;
                        }
                        // Profiles that are not connected go to the top and connected ones go to
                        // the end. For example, p2 = [A connected, B 5 GHz] gives [A] and then [B,
                        // A].
                        if (npf.Status != WindowsSavedProfilesProfileConnectionStatus.Connected)
                        {
                            ProfileComboBox.Items.Insert(0, item);
                        }
                        else
                        {
                            ProfileComboBox.Items.Add(item);//For Current Connections.
                        }
                        if (npf.profileName.Equals(v))
                        {
                            choice = item;
                        }
                        var c = g.MeasureString(npf.ssid, this.ProfileComboBox.Font).Width;
                        if (c > maximumWidth)
                            maximumWidth = c;
                    }
                    catch (Exception a)
                    {
                        logger.Error(a);
                    }
                }
            }

            // The item found for v is selected by its current index, because insertions at index 0
            // shift positions; with no match, the first item is chosen.
            if (choice != null)
            {
                ProfileComboBox.SelectedIndex = ProfileComboBox.Items.IndexOf(choice);
            }
            else if (ProfileComboBox.Items.Count > 0)
            {
                ProfileComboBox.SelectedIndex = 0;
            }
            // The widest measured SSID sets the drop-down width, rounded to whole pixels, for
            // example 180.6 becomes 181.
            ProfileComboBox.DropDownWidth = Convert.ToInt32(maximumWidth);
        }
        ProfileComboBox.ResumeLayout();
    }
}
