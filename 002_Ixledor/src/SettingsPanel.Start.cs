/*
 * Runs the start/stop flow of a hotspot settings panel and keeps its controls in step with a
 * shared HotspotSettings object. A start click runs on the UI thread. It checks trial and service
 * state and probes the filter driver when NdisFilterRequired is set. When the service is stopped,
 * paused or updating, it copies control values into hotspotSettings, then hands off to a worker
 * thread. That thread shows confirmation dialogs about internet sharing and connectivity, and
 * calls SendStateToService only if none is declined; SendStateToService starts, stops or reloads
 * the hotspot through the WCF client. SetSettings and SetInterfaces store incoming data and redraw
 * the controls through RefreshFromSettings, which marshals itself onto the UI thread.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Ixledor;
using Ixledor.gopher;
using Ixledor.Library;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using NdisApiWrapper;

sealed partial class SettingsPanel : UserControl
{
    /// <summary>
    /// Win32 imports for finding top-level and child windows by class or title and for posting or
    /// sending window messages to them.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", EntryPoint = "FindWindowEx", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

    [DllImport("user32.dll", EntryPoint = "PostMessageA")]
    private static extern bool PostMessageA(IntPtr hWnd, uint msg, int wParam, int lParam);

    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

    public void StartInBackground()
    {
        // The thread is a background thread, so it does not keep the process alive at exit.
        // RunStartWarnings also passes this method as the completion handler of the installer
        // form.
        new Thread(WaitForInterfaceAvailability) { IsBackground = true, Name = "doStartButtonClick" }.Start();
    }

    /// <summary>
    /// Does the start button click.
    /// </summary>
    private void StartButtonClick(object sender, EventArgs e)
    {
        // When the catalog reports 2 trial days and has an empty footer, a message is only
        // reported. The click then carries on normally.
        if (ProductCatalog.LoadFromResource().GetTrialDays() == 2 && string.IsNullOrEmpty(ProductCatalog.LoadFromResource().GetFooter()))
        {
            CrashReporter.ReportMessage(StringLookup.cla(1249673069));
        }
        // With the service down, no settings are gathered. The main window is hidden and a restart
        // form takes over the whole flow.
        if (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.ServiceDown)
        {
            MainForm.GetInstance().Hide();
            ServiceRestartForm restartForm = new ServiceRestartForm();
            restartForm.Show();
            return;
        }
        // retryCount is compared before being incremented, so this detour runs once while the
        // count is 0. Once retryCount reaches 1, the same conditions fall through to the normal
        // start path.
        if (ProductCatalog.LoadFromResource().GetTrialDays() == 1 && !File.Exists(Directories.Cache(AppInfoProvider.dhi().dhh()) + StringLookup.cla(1249673081)) && retryCount < 1u)
        {
            retryCount++;
            Lib.DoAct((NameValueCollection)null);
            return;
        }
        // The busy flag is set by SendStateToService while a request is in flight, so clicks made
        // during that time are dropped silently.
        if (MainForm.GetBusyFlag())
        {
            return;
        }
        try
        {
            // SetInterfaces sets NdisFilterRequired when no interface has a type other than 129.
            // The driver counts as blocked if the handle is zero or the driver is not loaded. A
            // handle that was opened is closed in either case.
            if (NdisFilterRequired)
            {
                bool blocked = false;
                try
                {
                    IntPtr driverHandle = Ndisapi.OpenFilterDriver(Ndisapi.NDISRD_DRIVER_NAME);
                    if (driverHandle == IntPtr.Zero || !Ndisapi.IsDriverLoaded(driverHandle))
                    {
                        blocked = true;
                    }
                    if (driverHandle != IntPtr.Zero)
                    {
                        Ndisapi.CloseFilterDriver(driverHandle);
                    }
                }
                catch (Exception x)
                {
                    // Any exception while probing the driver, including a failed native load, is
                    // treated the same as a blocked driver.
                    log.Error(StringLookup.cla(1249673049), x);
                    blocked = true;
                }
                string nameShort = ThemeProvider.GetTheme().NameShort;
                // The thrown exception is caught by the outer handler below. That handler logs it
                // and clears the busy flag, so no worker thread is started.
                if (blocked)
                {
                    ErrorReporter.ShowError(new Errors
                    {
                        errorCode = 3473989634u,
                        errorText = string.Format(Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click__0__is_not_able_to_function_correctly__because_another_piece_of_software_is_blocking__0____It_is_most_likely_a_third_party_security_software__Please_remove_the_software__or_have_it_unblock__0__to_continue_, nameShort)
                    }, Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Blocked, log, null);
                    throw new Exception(string.Format(Ixledor.LibTongue.Properties.Resources.SettingsPanel_Blocked, nameShort));
                }
                // When the driver did load, the same blocking text is shown with a different code
                // and title. In both branches the method ends here whenever NdisFilterRequired is
                // true.
                ErrorReporter.ShowError(new Errors
                {
                    errorCode = 3473989633u,
                    errorText = string.Format(Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click__0__is_not_able_to_function_correctly__because_another_piece_of_software_is_blocking__0____It_is_most_likely_a_third_party_security_software__Please_remove_the_software__or_have_it_unblock__0__to_continue_, nameShort)
                }, string.Format(Ixledor.LibTongue.Properties.Resources.SettingsPanel_Blocked, nameShort), log, null);
                return;
            }

            // Settings are read from the controls only in these three states. In Enabled the click
            // means stop, so the current hotspotSettings are passed to the worker unchanged.
            if (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Update
                || MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Stopped
                || MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Paused)
            {
                string uhOh = string.Empty;
                // On failure, ValidateSettings puts its reason in the out string, which is
                // formatted into the error text. The main window is then brought forward so the
                // user can correct the fields.
                if (!ValidateSettings(out uhOh))
                {
                    ErrorReporter.ShowError(new Errors
                    {
                        errorCode = 3473936383u,
                        errorText = string.Format(Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_, uhOh)
                    }, Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Invalid_settings, log, null);
                    MainForm.GetInstance().ShowAndActivate();
                    return;
                }
                try
                {
                    // This checkbox selects repeater mode (see the mode block below). A null
                    // selection or a tag of another type throws, which is caught right here.
                    if (disabledCheckBox.Checked)
                    {
                        try
                        {
                            WindowsSavedProfilesClonableProfile repeatingProfile =
                                    (WindowsSavedProfilesClonableProfile)repeaterComboBox.SelectedItem.Tag;
                            hotspotSettings.repeatedProfile = repeatingProfile.profileName;
                        }
                        catch (Exception x)
                        {
                            ErrorReporter.ShowErrorForException(new Errors
                            {
                                errorCode = 3473932295u,
                                errorText = Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Error_getting_network_to_repeat
                            }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
                            MainForm.GetInstance().ShowAndActivate();
                            return;
                        }
                    }
                    // Bridging is on only when the chosen profile name equals BridgeAdapterName.
                    // SSID and password are copied as typed, after validation has passed.
                    if (ManualCheckBox.Checked)
                    {
                        hotspotSettings.bridged = GetSelectedProfileName().Equals(BridgeAdapterName);
                        hotspotSettings.ssid = ssidTextBox.Text;
                        hotspotSettings.password = passwordTextBox.Text;
                    }
                    // The Guid of the adapter chosen to share over becomes currentAPGuid.
                    // RunStartWarnings later uses it for its internet-disconnect check.
                    if (autoCheckBox.Checked)
                    {
                        hotspotSettings.bridged = GetSelectedProfileName().Equals(BridgeAdapterName);
                        try
                        {
                            InterfaceData shareOverAdapter = (InterfaceData)shareOverComboBox.SelectedItem.Tag;
                            hotspotSettings.currentAPGuid = shareOverAdapter.Guid;
                        }
                        catch (Exception x)
                        {
                            ErrorReporter.ShowErrorForException(new Errors
                            {
                                errorCode = 3473932290u,
                                errorText = Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Error_getting_Wi_Fi_GUID
                            }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
                            MainForm.GetInstance().ShowAndActivate();
                            return;
                        }
                    }

                    // String tags come only from the two fixed items added by AddInternetItems.
                    // The "automatic" item keeps its marker with internet true, and any other
                    // string maps to the no-sharing marker with internet false. Any other tag is
                    // an InterfaceData row, and its Guid is used.
                    if (autoCheckBox.Checked || ManualCheckBox.Checked)
                    {
                        try
                        {
                            ImagedComboBoxItem ConnectionToItem = internetComboBox.SelectedItem;
                            string selectedItemTag = ConnectionToItem.Tag as string;
                            if (selectedItemTag != null)
                            {
                                if (selectedItemTag == StringLookup.cla(1249644487))
                                {
                                    hotspotSettings.internetGuid = StringLookup.cla(1249644487);
                                    hotspotSettings.internet = true;
                                }
                                else
                                {
                                    hotspotSettings.internetGuid = StringLookup.cla(1249644536);
                                    hotspotSettings.internet = false;
                                }
                            }
                            else
                            {
                                InterfaceData settingsConnectionToGuid = (InterfaceData)ConnectionToItem.Tag;
                                hotspotSettings.internetGuid = settingsConnectionToGuid.Guid;
                                hotspotSettings.internet = true;
                            }
                        }
                        catch (Exception x)
                        {
                            ErrorReporter.ShowErrorForException(new Errors
                            {
                                errorCode = 3473932291u,
                                errorText = Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Error_getting_Internet_GUID
                            }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
                            MainForm.GetInstance().ShowAndActivate();
                            return;
                        }
                    }
                    try
                    {
                        // The checkboxes are tested in the order auto, manual, repeater, so the
                        // first checked box decides the mode. Both hotspot modes use WPA2-AES and
                        // the repeater uses no encryption. If none is checked, an exception is
                        // thrown and reported under its own error code.
                        if (autoCheckBox.Checked)
                        {
                            hotspotSettings.currentAPMode.mode = SharingType.WIFI_INTERNET_CONNECTION_SHARING;
                            hotspotSettings.currentAPMode.enc = EncryptionMethod.WPA2_AES;
                        }
                        else if (ManualCheckBox.Checked)
                        {
                            hotspotSettings.currentAPMode.mode = SharingType.VIRTUAL_ACCESS_POINT;
                            hotspotSettings.currentAPMode.enc = EncryptionMethod.WPA2_AES;
                        }
                        else if (disabledCheckBox.Checked)
                        {
                            hotspotSettings.currentAPMode.mode = SharingType.WIRELESS_NETWORK_REPEATER;
                            hotspotSettings.currentAPMode.enc = EncryptionMethod.NONE;
                        }
                        else
                        {
                            throw new Exception(Ixledor.LibTongue.Properties.Resources.SettingsPanel_NoSharingModeSelected);
                        }
                    }
                    catch (Exception x)
                    {
                        ErrorReporter.ShowErrorForException(new Errors
                        {
                            errorCode = 3473932292u,
                            errorText = Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Error_getting_selected_mode
                        }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
                        MainForm.GetInstance().ShowAndActivate();
                        return;
                    }
                }
                catch (Exception x)
                {
                    // This catches any other failure while copying settings. Like every handler in
                    // this block, it returns before the worker thread is started.
                    ErrorReporter.ShowErrorForException(new Errors
                    {
                        errorCode = 3473932288u,
                        errorText = Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Error_getting_settings
                    }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
                    MainForm.GetInstance().ShowAndActivate();
                    return;
                }
            }

            // The dialogs in RunStartWarnings block, so they run on this non-background thread and
            // the click handler returns at once. ManagedThreadId is already assigned before Start,
            // so the name carries the new thread's id.
            Thread thread = new Thread(RunStartWarnings);
            thread.Name = "ns_doStartButtonClick_progress_" + thread.ManagedThreadId;
            thread.Start();
        }
        catch (Exception x)
        {
            // Only failures outside the inner handlers reach here, such as the blocked-driver
            // throw. The busy flag is cleared so later clicks are not ignored.
            log.Error("doStartButtonClick", x);
            MainForm.SetBusyFlag(false);
        }
    }

    /// <summary>
    /// Every path that returns early skips SendStateToService, so declining a dialog or missing
    /// data cancels the start. When the service is already Enabled, all checks are skipped and the
    /// call goes straight through as a stop.
    /// </summary>
    void RunStartWarnings()
    {
        try
        {
            if (MainForm.GetInstance().GetServiceState() != MainForm.ServiceState.Enabled)
            {
                if (hotspotSettings == null)
                {
                    log.Error("doStartButtonClick:: no hotspotSettings to check the network for");
                    return;
                }

                // These checks apply only to the two hotspot modes. Repeater mode skips both this
                // block and the auto-only block below.
                if (hotspotSettings.currentAPMode.mode == SharingType.WIFI_INTERNET_CONNECTION_SHARING || hotspotSettings.currentAPMode.mode == SharingType.VIRTUAL_ACCESS_POINT)
                {
                    if (hotspotSettings.internetGuid == null)
                    {
                        log.Error("doStartButtonClick::internetGuid is null");
                        return;
                    }

                    // This compares against the no-sharing marker that StartButtonClick stores
                    // when the user picked "no internet sharing".
                    if (hotspotSettings.internetGuid.Equals(StringLookup.cla(1249644536)))
                    {
                        string noSharingWarningMessages = Ixledor.LibTongue.Properties.Resources.SettingsPanel_doStartButtonClick_NoInternetSharing;
                        string nameShort = ThemeProvider.GetTheme().NameShort;

                        // Each warning follows the same pattern and appears only while its option
                        // flag is true. OK stores the inverse of the "don't show again" box, so OK
                        // with the box ticked sets the flag false for good. Any other result turns
                        // the flag back on, saves the options and cancels the start.
                        if (UIOptionsStore.GetOptions().showNoSharingWarning)
                        {
                            WarningDialogResult answer = ConfirmDialog.Show(nameShort, noSharingWarningMessages);
                            if (answer.dialogResult == DialogResult.OK)
                            {
                                UIOptionsStore.GetOptions().showNoSharingWarning = !answer.dontShowAgain;
                                UIOptionsStore.SaveCurrentOptions();
                            }
                            else
                            {
                                UIOptionsStore.GetOptions().showNoSharingWarning = true;
                                UIOptionsStore.SaveCurrentOptions();
                                return;
                            }
                        }
                    }
                    else if (!hotspotSettings.internetGuid.Equals(StringLookup.cla(1249644487)))
                    {
                        if (InterfaceHelper.IsSpeedTooLow(hotspotSettings.internetGuid, MainForm.GetInstance().ClientState.interfaceList))
                        {
                            string slowInternetWarningMessages = Ixledor.LibTongue.Properties.Resources.SettingsPanel_doStartButtonClick_slowinternet;
                            string nameShort = ThemeProvider.GetTheme().NameShort;

                            if (UIOptionsStore.GetOptions().showSlowInternetWarning)
                            {
                                WarningDialogResult answer = ConfirmDialog.Show(nameShort, slowInternetWarningMessages);
                                if (answer.dialogResult == DialogResult.OK)
                                {
                                    UIOptionsStore.GetOptions().showSlowInternetWarning = !answer.dontShowAgain;
                                    UIOptionsStore.SaveCurrentOptions();
                                }
                                else
                                {
                                    UIOptionsStore.GetOptions().showSlowInternetWarning = true;
                                    UIOptionsStore.SaveCurrentOptions();
                                    return;
                                }
                            }
                        }

                        // The internet adapter is looked up by Guid in the client state. If it
                        // reports no internet, its own WarnNoInternet value decides whether to
                        // warn. With several matches, the last one wins.
                        bool m_noInternet = false;
                        try
                        {
                            if (MainForm.GetInstance().ClientState == null)
                            {
                                log.Error("doStartButtonClick:: no installState");
                                return;
                            }

                            foreach (InterfaceData i in MainForm.GetInstance().ClientState.interfaceList)
                            {
                                if (Comparators.CompareGuidStrings(i.Guid, hotspotSettings.internetGuid))
                                {
                                    if (!i.hasInternet)
                                    {
                                        m_noInternet = i.WarnNoInternet;
                                    }
                                }
                            }
                        }
                        catch (Exception) { }

                        if (m_noInternet)
                        {
                            string nointernetwarningMessages = Ixledor.LibTongue.Properties.Resources.SettingsPanel_doStartButtonClick_nointernetwarning;
                            string nameShort = ThemeProvider.GetTheme().NameShort;

                            if (UIOptionsStore.GetOptions().showNoInternetWarning)
                            {
                                WarningDialogResult answer = ConfirmDialog.Show(nameShort, nointernetwarningMessages);
                                if (answer.dialogResult == DialogResult.OK)
                                {
                                    UIOptionsStore.GetOptions().showNoInternetWarning = !answer.dontShowAgain;
                                    UIOptionsStore.SaveCurrentOptions();
                                }
                                else
                                {
                                    UIOptionsStore.GetOptions().showNoInternetWarning = true;
                                    UIOptionsStore.SaveCurrentOptions();
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Here internetGuid is the automatic marker. If it also equals a further
                        // lookup value, the start is handed to an installer form whose completion
                        // handler is StartInBackground, and this run ends.
                        if (hotspotSettings.internetGuid.Equals(StringLookup.cla(1249673089)))
                        {
                            SpeedifyInstallForm.ShowInstaller(new SpeedifyInstallForm.CompletedHandler(StartInBackground));
                            return;
                        }
                    }
                }

                // Auto mode only. The flag is set when the adapter chosen to share over
                // (currentAPGuid) currently has internet, which triggers the internet-disconnect
                // warning despite the variable's name.
                if (hotspotSettings.currentAPMode.mode == SharingType.WIFI_INTERNET_CONNECTION_SHARING)
                {
                    bool m_noInternetCurrent = false;
                    try
                    {
                        // Unlike the earlier lookup, a missing client state or interface list here
                        // cancels the start instead of only skipping the warning.
                        if (MainForm.GetInstance().ClientState == null)
                        {
                            log.Error("doStartButtonClick:: no installState");
                            return;
                        }

                        if (MainForm.GetInstance().ClientState.interfaceList == null)
                        {
                            log.Error("doStartButtonClick:: no interfaceList for installState");
                            return;
                        }

                        foreach (InterfaceData i in MainForm.GetInstance().ClientState.interfaceList)
                        {
                            if (Comparators.CompareGuidStrings(i.Guid, hotspotSettings.currentAPGuid))
                            {
                                if (i.hasInternet)
                                {
                                    m_noInternetCurrent = true;
                                }
                            }
                        }
                    }
                    catch (Exception) { }

                    if (m_noInternetCurrent)
                    {
                        string internetdisconnectedWarningMessages = Ixledor.LibTongue.Properties.Resources.SettingsPanel_doStartButtonClick_internetdisconnected;
                        string nameShort = ThemeProvider.GetTheme().NameShort;

                        if (UIOptionsStore.GetOptions().showInternetDisconnectWarning)
                        {
                            WarningDialogResult answer = ConfirmDialog.Show(nameShort, internetdisconnectedWarningMessages);
                            if (answer.dialogResult == DialogResult.OK)
                            {
                                UIOptionsStore.GetOptions().showInternetDisconnectWarning = !answer.dontShowAgain;
                                UIOptionsStore.SaveCurrentOptions();
                            }
                            else
                            {
                                UIOptionsStore.GetOptions().showInternetDisconnectWarning = true;
                                UIOptionsStore.SaveCurrentOptions();
                                return;
                            }
                        }
                    }
                }
            }
            // Reached only when every shown dialog was accepted, or when none applied.
            SendStateToService();
        }
        catch (Exception x)
        {
            // Busy state is not changed here, because SendStateToService sets it only once it
            // actually runs.
            log.Error("doStartButtonClick_progress", x);
        }
    }

    /// <summary>
    /// Starts, stops or updates the hotspot through the service.
    /// </summary>
    private void SendStateToService()
    {
        // The state is captured before anything changes. On failure, the sharing status can then
        // be put back to DISABLED or ENABLED to match what it was.
        bool wasDisabled = MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Disabled;
        MainForm.GetInstance().ConfigPending = true;
        // Marking the request as pending and busy makes StartButtonClick ignore further clicks
        // until the flag is cleared.
        MainForm.SetBusyFlag(true);
        IxledorWCFClient ixledorService = null;
        try
        {
            ixledorService = new IxledorWCFClient();
            // Stopped leads to a start, Enabled to a stop, and Update or Paused to a reload. In
            // any other state no service call is made, and the client is simply closed in the
            // finally block.
            if (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Stopped)
            {
                MainForm.GetInstance().SetSharingStatus(SharingStatus.STARTING);
                ixledorService.StartWith(hotspotSettings);

                // After a start request, the main form switches to the tab named by this lookup
                // value.
                MainForm.GetInstance().SelectTabByName(StringLookup.cla(1249643562), true);
            }
            else if (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Enabled)
            {
                MainForm.GetInstance().SetSharingStatus(SharingStatus.STOPPING);
                ixledorService.Stop();
            }
            else if (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Update
                || MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Paused)
            {
                MainForm.GetInstance().SetSharingStatus(SharingStatus.UPDATING);
                ixledorService.ReloadWith(hotspotSettings);
            }
        }
        catch (Exception x)
        {
            // On a failed call, an error is shown and the status is restored. Unlike the success
            // path, the busy flag is cleared here.
            ErrorReporter.ShowErrorForException(new Errors { errorText = Ixledor.LibTongue.Properties.Resources.ErrorNumbers_UI_SERVICE_COMMUNICATION, errorCode = 3473940482u }, Ixledor.LibTongue.Properties.Resources.Error, log, x, null);
            MainForm.GetInstance().ShowAndActivate();
            if (wasDisabled)
            {
                MainForm.GetInstance().SetSharingStatus(SharingStatus.DISABLED);
            }
            else
            {
                MainForm.GetInstance().SetSharingStatus(SharingStatus.ENABLED);
            }
            try
            {
                MainForm.SetBusyFlag(false);
            }
            catch (Exception y)
            {
                log.Error("CATMAN! ", y);
            }

            return;
        }
        finally
        {
            try
            {
                // Close is tried first. If it throws, as it does on a faulted WCF channel, Abort
                // tears the channel down instead, so the client is always released.
                if (ixledorService != null)
                {
                    ixledorService.Close();
                    ixledorService = null;
                }
            }
            catch (Exception)
            {
                if (ixledorService != null)
                {
                    ixledorService.Abort();
                    ixledorService = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the control has a live handle and is not disposed. Calls from other threads
    /// are sent to the UI thread with a blocking Invoke and then return.
    /// </summary>
    private void RefreshFromSettings()
    {
        if (IsHandleCreated && !IsDisposed)
        {
            if (InvokeRequired)
            {
                Invoke(new RefreshDelegate(RefreshFromSettings));
                return;
            }
            if (hotspotSettings == null)
            {
                log.Error("setNetGUIControls:: no hotspotSettings");
                return;
            }
            try
            {
                // A null mode, VIRTUAL_ACCESS_POINT and any unrecognised mode all fall back to
                // manual mode.
                if (hotspotSettings.currentAPMode == null)
                {
                    log.Error("setNetGUIControls:: currentAPMode is null");
                    SetManualMode();
                }
                else if (hotspotSettings.currentAPMode.mode == SharingType.WIFI_INTERNET_CONNECTION_SHARING)
                {
                    SetAutoMode();
                }
                else if (hotspotSettings.currentAPMode.mode == SharingType.WIRELESS_NETWORK_REPEATER)
                {
                    SetDisabledMode();
                }
                else if (hotspotSettings.currentAPMode.mode == SharingType.VIRTUAL_ACCESS_POINT)
                {
                    SetManualMode();
                }
                else
                {
                    SetManualMode();
                }
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls", e);
            }
            // Each section has its own try block, so one failing field is logged without stopping
            // the later ones from refreshing.
            try
            {
                SelectProfileByName(hotspotSettings.bridged ? BridgeAdapterName : HotspotAdapterName);

                // NAT-related menu items are enabled only when the hotspot is not bridged.
                MainMenuBuilder.GetInstance().SetNatItemsEnabled(!hotspotSettings.bridged);
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set bridged ", e);
            }
            try
            {
                ssidTextBox.Text = hotspotSettings.ssid;
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set SSID ", e);
            }
            try
            {
                // With no stored password, a random one is generated rather than leaving the box
                // empty.
                if (string.IsNullOrEmpty(hotspotSettings.password))
                {
                    RandomizePassword();
                }
                else
                {
                    passwordTextBox.Text = hotspotSettings.password;
                }
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set Password ", e);
            }
            try
            {
                RefreshInterfaceList(hotspotSettings.currentAPGuid, interfaceList);
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set currentAPGuid ", e);
            }
            try
            {
                RefreshInternetInterfaces(hotspotSettings.internetGuid, interfaceList);
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set internetGuid ", e);
            }
            try
            {
                RefreshWifiProfiles(hotspotSettings.repeatedProfile, savedProfiles);
            }
            catch (Exception e)
            {
                log.Error("setNetGUIControls:: set repeatedProfile ", e);
            }

            string validationMessage;
            // The result and message are discarded; only the call itself matters here.
            ValidateSettings(out validationMessage);
        }
    }

    /// <summary>
    /// Uses the same handle check and UI-thread marshalling as RefreshFromSettings, but only
    /// re-runs validation.
    /// </summary>
    internal void RefreshStatus()
    {
        if (IsHandleCreated && !IsDisposed)
        {
            if (InvokeRequired)
            {
                Invoke(new RefreshStatusDelegate(RefreshStatus));
                return;
            }

            string validationMessage;
            ValidateSettings(out validationMessage);
        }
    }

    /// <summary>
    /// Set the hotspot state
    /// </summary>
    /// <param name="v"></param>
    internal void SetSettings(HotspotSettings v)
    {
        // The reference is replaced, not copied, so later edits in StartButtonClick change the
        // caller's object. It can be called from any thread because the refresh marshals itself.
        hotspotSettings = v; RefreshFromSettings();
    }

    /// <summary>
    /// Sets the GUI when data has been obtained for interface
    /// </summary>
    internal void SetInterfaces(InterfaceData[] v)
    {
        // A null list is stored as it is and leaves NdisFilterRequired unchanged.
        interfaceList = v;
        if (interfaceList != null)
        {
            // The filter-driver probe is required when no interface has a type other than 129. For
            // example, types {129, 129} give otherCount 0, so the flag is true; {129, 6} gives 1,
            // so it is false. An empty array also sets it true.
            int otherCount = 0;
            foreach (InterfaceData i in v)
            {
                if ((int)i.Type != 129)
                {
                    otherCount++;
                }
            }
            if (otherCount == 0)
            {
                NdisFilterRequired = true;
            }
            else
            {
                NdisFilterRequired = false;
            }
        }

        RefreshFromSettings();
    }

    /// <summary>
    /// Runs the same warning sequence synchronously on the caller's thread, including the final
    /// service call.
    /// </summary>
    internal void RunStartChecks()
    {
        RunStartWarnings();
    }

    /// <summary>
    /// Draws a 2-pixel black border around both combo boxes on each paint, using a fresh Graphics
    /// object that is disposed straight away. Both pens are black despite their names.
    /// </summary>
    private void OnPaintComboBoxes(object sender, PaintEventArgs e)
    {
        using (Graphics formGraphics = shareOverComboBox.CreateGraphics())
        using (Pen greenPen = new Pen(Brushes.Black, 2))
        {
            formGraphics.DrawRectangle(greenPen, shareOverComboBox.ClientRectangle);
        }

        using (Graphics formGraphics2 = internetComboBox.CreateGraphics())
        using (Pen redPen = new Pen(Brushes.Black, 2))
        {
            formGraphics2.DrawRectangle(redPen, internetComboBox.ClientRectangle);
        }
    }

    private void OnSettingsPanelLoad(object sender, EventArgs e)
    {
        // The designer hosts the control without runtime services, so setup is skipped there.
        if (DesignMode)
        {
            return;
        }
        // The two fixed internet entries are added first, so they sit ahead of any adapter rows
        // added later.
        AddInternetItems();

        // Starting from empty settings and an empty array, rather than null, lets later refreshes
        // run before real data arrives.
        hotspotSettings = new HotspotSettings();
        interfaceList = new InterfaceData[]
        {

        };
        ApplySsidExtension();
        toolTip.SetToolTip(serviceButton, Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_Start_or_stop_your_hotspot);
        toolTip.SetToolTip(ManualCheckBox, Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_Turn_your_PC_into_a_Wi_Fi_Hotspot_and_share_Internet_with_other_devices_);
        toolTip.SetToolTip(autoCheckBox, Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_wiredtooltip);
        toolTip.SetToolTip(disabledCheckBox, Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_Turn_your_computer_into_a_WiFi_repeater_and_extend_the_range_of_another_WiFi_network_);
        string bridgedToolTip = Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_bridged;
        toolTip.SetToolTip(bridgedLabel, bridgedToolTip);
        toolTip.SetToolTip(ProfileComboBox, bridgedToolTip);
        toolTip.SetToolTip(repeaterComboBox, Ixledor.LibTongue.Properties.Resources.SettingsPanel_SettingsPanel_Load_comborepeater);
    }

    /// <summary>
    /// StartButtonClick compares these two string tags to tell the fixed items from adapter rows,
    /// whose tags are InterfaceData.
    /// </summary>
    private void AddInternetItems()
    {
        ImagedComboBoxItem connectToNo = new ImagedComboBoxItem();
        connectToNo.Text = Ixledor.LibTongue.Properties.Resources.SettingsPanel_checkForSettingsChange_No_Internet_Sharing;
        connectToNo.Tag = StringLookup.cla(1249644536);
        internetComboBox.Items.Add(connectToNo);

        ImagedComboBoxItem connectToAll = new ImagedComboBoxItem();
        connectToAll.Tag = StringLookup.cla(1249644487);
        connectToAll.Text = AutomaticLabelText();
        internetComboBox.Items.Add(connectToAll);
    }

    private void ApplySsidExtension()
    {
        ProductCatalog catalog = ProductCatalog.LoadFromResource();
        bool hideExtension = false;
        // Only the first product filter with Order 4 decides. If none exists, hideExtension stays
        // false and the extension is shown.
        foreach (PrioritizedFilter filter in catalog.Products)
        {
            if (filter.Order == 4)
            {
                hideExtension = filter.Filter(catalog);
                break;
            }
        }
        if (!hideExtension)
        {
            IxledorTheme.Theme currentTheme = (IxledorTheme.Theme)ThemeProvider.GetTheme();
            string ssidExtension = StringLookup.cla(1249672252);
            // A theme extension is used only if it has at least 5 characters, and a hyphen is
            // appended if it lacks one. For example, "MyNet" becomes "MyNet-", while "Abc" keeps
            // the default lookup value.
            if (!string.IsNullOrEmpty(currentTheme.SsidExtension) && currentTheme.SsidExtension.Length >= 5)
            {
                ssidExtension = currentTheme.SsidExtension;
                if (ssidExtension[ssidExtension.Length - 1] != '-')
                {
                    ssidExtension += "-";
                }
            }
            ssidTextBox.SetExtension(ssidExtension);
            // The extension is placed in front of the user's SSID text.
            ssidTextBox.SetPrepend(true);
            return;
        }
        // When the filter hides it, the extension is cleared instead.
        ssidTextBox.SetExtension(string.Empty);
    }

    /// <summary>
    /// Both link handlers pass a fixed action name to Lib.DoN with no further data.
    /// </summary>
    private void OnHelpLinkClick(object sender, EventArgs e)
    {
        Lib.DoN("PasswordGenerate", null);
    }

    private void OnSupportLinkClick(object sender, EventArgs e)
    {
        Lib.DoN("FurtherHelp", null);
    }

    /// <summary>
    /// These three handlers only pass the sender and event on to the matching handlers on the main
    /// form.
    /// </summary>
    private void ForwardServiceEventOne(object sender, EventArgs e)
    {
        MainForm.GetInstance().OnInternetAccessToggled(sender, e);
    }

    private void ForwardServiceEventTwo(object sender, EventArgs e)
    {
        MainForm.GetInstance().OnLocalAccessClicked(sender, e);
    }

    private void ForwardServiceEventThree(object sender, EventArgs e)
    {
        MainForm.GetInstance().OnAdBlockClicked(sender, e);
    }

    /// <summary>
    /// The layout panel and the service-not-running label are shown one at a time. This method and
    /// ShowLayoutPanel switch between them.
    /// </summary>
    public void ShowStatusLabel()
    {
        layoutPanel.Visible = false;
        if (!serviceNotRunningLabel.Visible)
        {
            serviceNotRunningLabel.Visible = true;
        }
    }

    public void ShowLayoutPanel()
    {
        if (!layoutPanel.Visible)
        {
            layoutPanel.Visible = true;
        }
        serviceNotRunningLabel.Visible = false;
    }

    /// <summary>
    /// Retries adapter selection, and any failure is only logged.
    /// </summary>
    private void OnRetryClick(object sender, EventArgs e)
    {
        try
        {
            SelectBestInterface();
        }
        catch (Exception x)
        {
            log.Error("AdapterChangeUIAppear", x);
        }
    }
}
