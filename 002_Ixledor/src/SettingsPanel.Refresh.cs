/*
 * Runs the settings panel's validation passes and refreshes its two network drop-down lists. Each
 * Apply method starts a fresh hasIssue flag and tooltip string and passes them by reference
 * through its own set of validators. It then calls CheckSettingsChanged. If anything throws, it
 * reports the failure with its own error text and code and brings the main window forward.
 * ValidateBridge reads the internet combo box's selected item, so its result depends on what
 * RefreshInternetInterfaces last put in that list. RefreshInternetInterfaces and
 * RefreshWifiProfiles rebuild the internet and repeater lists from the data passed in, restore a
 * selection, widen the drop-down to fit measured names, and use the mobileWarningShown and
 * pendingSave fields as one-shot flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;

using Ixledor;
using Ixledor.gopher;
using Ixledor.LibTongue.Properties;
using Ixledor.Library;
using static Ixledor.NAT.Interfaces;
using Ixledor.ServiceComms;
using Ixledor.UiElements;

using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;
using WindowsSavedProfilesClonableProfile = Ixledor.ServiceComms.IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile;
using WindowsSavedProfilesProfileConnectionStatus = Ixledor.ServiceComms.IxledorNOWServiceClient.WindowsSavedProfilesProfileConnectionStatus;

internal sealed partial class SettingsPanel : UserControl
{
    /// <summary>
    /// Shows the network error and returns it in errorDetailTooltip when the bridge profile is
    /// selected but bridging cannot be used. A public-IP internet adapter only raises an adapter
    /// warning. Sets hasIssue to true on an error and never back to false, so a flag passed
    /// through several validators stays true once any of them fails.
    /// </summary>
    private void ValidateBridge(ref bool hasIssue, ref string errorDetailTooltip)
    {
        // failed and warned steer the finally block. failed decides whether hasIssue is raised or
        // the network message is cleared, and warned decides whether the adapter warning is kept
        // or cleared.
        var failed = false;
        var warned = false;
        try
        {
            // For any other profile the method returns at once, but the finally block still runs
            // with both flags false, so both the network message and the adapter warning are
            // cleared.
            if (!GetSelectedProfileName().Equals(BridgeAdapterName))
            {
                return;
            }

            // Bridging is allowed only if the catalog has a filter with Order 17 and that filter
            // passes. With no such filter, allowed stays false and the check fails.
            ProductCatalog catalog = ProductCatalog.LoadFromResource();
            var allowed = false;
            foreach (PrioritizedFilter filter in catalog.Products)
            {
                if (filter.Order == 17)
                {
                    allowed = filter.Filter(catalog);
                    break;
                }
            }

            if (!allowed)
            {
                // Unlike the later failures, this one puts the unavailable text plus the feature
                // message in the tooltip, and shows only the feature message as the headline.
                errorDetailTooltip = Resources.SettingsPanel_Bridge_Unavailable + MainForm.GetMaxFeatureMessage();
                ShowNetworkError(MainForm.GetMaxFeatureMessage(), errorDetailTooltip, null);
                failed = true;
                return;
            }

            // With nothing selected in the internet list, no adapter checks run and the method
            // ends as a pass.
            if (internetComboBox.SelectedItem != null)
            {
                var selectedItem = internetComboBox.SelectedItem;
                if (selectedItem != null)
                {
                    // These two string tags are the same fixed values RefreshInternetInterfaces
                    // gives its automatic entry and its no-sharing entry, so choosing either of
                    // those entries fails the bridge check.
                    if (selectedItem.Tag is string tag)
                    {
                        if (tag == StringLookup.cla(1249644487))
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Auto;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }

                        if (tag == StringLookup.cla(1249644536))
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_NoInet;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }
                    }

                    // The text checks run on every selected item, whatever its tag, before any
                    // adapter state is looked at.
                    var itemText = selectedItem.Text;
                    if (ContainsMarkerA(itemText))
                    {
                        errorDetailTooltip = Resources.SettingsPanel_Bridge_Speedify;
                        ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                        failed = true;
                        return;
                    }

                    if (IsKnownName(itemText))
                    {
                        errorDetailTooltip = Resources.SettingsPanel_Bridge_Dispatch;
                        ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                        failed = true;
                        return;
                    }

                    // Only items tagged with adapter data reach the state, type and address
                    // checks. An item with any other tag passes from here with no warning.
                    if (selectedItem.Tag is InterfaceData selectedInterface)
                    {
                        // The Disconnected, Disabled, Unplugged and Unknown states are tested
                        // separately, but all fail with the same Disconnected tooltip.
                        if (selectedInterface.State == InterfaceState.Disconnected)
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }

                        if (selectedInterface.State == InterfaceState.Disabled || selectedInterface.State == InterfaceState.Unplugged)
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }

                        if (selectedInterface.State == InterfaceState.Unknown)
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }

                        // A Wi-Fi adapter whose wireless data reports channel -1 is treated as
                        // disconnected. If ExtraData or wii is null, this test is skipped and the
                        // adapter can still pass.
                        if (selectedInterface.Type == InterfaceType.WiFi && selectedInterface.ExtraData != null &&
                            selectedInterface.ExtraData.wii != null &&
                            selectedInterface.ExtraData.wii.Channel == -1)
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                            failed = true;
                            return;
                        }

                        // The three USB mobile types fail with their own message. Every other type
                        // falls through to the address check.
                        switch (selectedInterface.Type)
                        {
                            case InterfaceType.GsmUsb:
                            case InterfaceType.CdmaUsb:
                            case InterfaceType.HilinkUsb:
                                errorDetailTooltip = Resources.SettingsPanel_Bridge_Mobile;
                                ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, errorDetailTooltip, null);
                                failed = true;
                                return;
                        }

                        // A non-private address is only a warning. The hasIssue flag stays
                        // untouched, so saving can go ahead.
                        if (!IpFunctions.IsPrivateIpRange(selectedInterface.Ip))
                        {
                            errorDetailTooltip = Resources.SettingsPanel_Bridge_Public;
                            ShowAdapterError(Resources.SettingsPanel_Bridge_PublicShort, errorDetailTooltip, null);
                            warned = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // An exception in any check, including the catalog load, is logged, shown as an
            // unknown network error and counted as a failure.
            errorDetailTooltip = Resources.SettingsPanel_Bridge_Error;
            log.Error(StringLookup.cla(1249660278), ex);
            ShowNetworkError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
            failed = true;
        }
        finally
        {
            if (failed)
            {
                hasIssue = true;
            }
            else
            {
                // Passing nulls clears the network message. This happens on every exit that did
                // not fail, including the early return for other profiles.
                ShowNetworkError(null, null, null);
            }

            // The adapter warning is cleared unless this call set it, so a public-address warning
            // from an earlier call does not stay up after the selection changes.
            if (!warned)
            {
                ShowAdapterError(null, null, null);
            }
        }
    }

    /// <summary>
    /// Re-validates after the internet choice changes. The internet check runs first and the bridge
    /// check second, and both write into one flag and one tooltip string. The flag is dropped
    /// afterwards, so what lasts is the messages the validators show.
    /// </summary>
    private void ApplyInternetConfig()
    {
        try
        {
            bool hasIssue = false;
            string errorDetailTooltip = string.Empty;
            this.ValidateInternet(ref hasIssue, ref errorDetailTooltip);
            this.ValidateBridge(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            // Each Apply method has its own error text and code for the report. After the report,
            // the main form is shown and activated.
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_INET,
                errorCode = 3473932291u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    /// <summary>
    /// A repeater change re-runs only the repeater check before CheckSettingsChanged.
    /// </summary>
    private void ApplyRepeaterConfig()
    {
        try
        {
            var hasIssue = false;
            var errorDetailTooltip = string.Empty;
            this.ValidateRepeater(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_REPEATER,
                errorCode = 3473932295u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    /// <summary>
    /// Runs every validator that the narrower Apply methods use, in one fixed order and sharing one
    /// flag, so a mode change refreshes all the messages at once.
    /// </summary>
    private void ApplyModeConfig()
    {
        try
        {
            var hasIssue = false;
            var errorDetailTooltip = string.Empty;
            this.ValidateMode(ref hasIssue, ref errorDetailTooltip);
            // When the mode check fails, all five option panels are hidden first. The later
            // validators still run and may show messages, but none of them can set the flag back
            // to false.
            if (hasIssue)
            {
                adapterPanel.Visible = false;
                directPanel.Visible = false;
                bridgePanel.Visible = false;
                firewallLayout.Visible = false;
                disabledPanel.Visible = false;
            }

            this.ValidateFiveGhz(ref hasIssue, ref errorDetailTooltip);
            this.ValidatePassword(ref hasIssue, ref errorDetailTooltip);
            this.ValidateInternet(ref hasIssue, ref errorDetailTooltip);
            this.ValidateBridge(ref hasIssue, ref errorDetailTooltip);
            this.ValidateShareOver(ref hasIssue, ref errorDetailTooltip);
            this.ValidateSsid(ref hasIssue, ref errorDetailTooltip);
            this.ValidateRepeater(ref hasIssue, ref errorDetailTooltip);
            // The password and SSID tooltips are applied only after every validator has run.
            this.ApplyPassTooltips();
            this.ApplySsidTooltips();
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_MODE,
                errorCode = 3473932292u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplyPassConfig()
    {
        try
        {
            bool hasIssue = false;
            string errorDetailTooltip = string.Empty;
            this.ValidatePassword(ref hasIssue, ref errorDetailTooltip);
            // The tooltip string is reset between the two checks so the SSID check starts from
            // empty, while hasIssue carries over from the password check.
            errorDetailTooltip = string.Empty;
            this.ValidateSsid(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_PASS,
                errorCode = 3473932289u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplyShareOverConfig()
    {
        try
        {
            var hasIssue = false;
            var errorDetailTooltip = string.Empty;
            // The share-over check runs before the internet check here, the reverse of their order
            // in ApplyModeConfig.
            this.ValidateShareOver(ref hasIssue, ref errorDetailTooltip);
            this.ValidateInternet(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_SHAREOVER,
                errorCode = 3473932290u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplySsidConfig()
    {
        try
        {
            var hasIssue = false;
            var errorDetailTooltip = string.Empty;
            // This reports with the SSID error text and code but runs the 5 GHz check.
            // ApplyWirelessConfig reports with the same text and code and runs the SSID check.
            this.ValidateFiveGhz(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_SSID,
                errorCode = 3473932293u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplyBridgeConfig()
    {
        try
        {
            var hasIssue = false;
            var errorDetailTooltip = string.Empty;
            // Only the bridge check runs, so a bridge change does not re-run the internet check
            // that ApplyInternetConfig pairs with it.
            this.ValidateBridge(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_BRIDGE,
                errorCode = 3473932294u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplyWirelessConfig()
    {
        try
        {
            bool hasIssue = false;
            string errorDetailTooltip = string.Empty;
            this.ValidateSsid(ref hasIssue, ref errorDetailTooltip);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_SSID,
                errorCode = 3473932293u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    /// <summary>
    /// Rebuilds the repeater list from the saved profiles passed in. Connected profiles go to the
    /// top, disconnected ones to the bottom, and the item whose profile name equals selectedProfile
    /// is selected. With profiles null, the list is left empty and nothing is selected.
    /// </summary>
    private void RefreshWifiProfiles(string selectedProfile, WindowsSavedProfilesClonableProfile[] profiles)
    {
        // Layout stays suspended while items change and is resumed at the end on both the null and
        // non-null paths.
        repeaterComboBox.SuspendLayout();
        repeaterComboBox.Items.Clear();
        if (profiles != null)
        {
            ImagedComboBoxItem[] existingItems = new ImagedComboBoxItem[internetComboBox.Items.Count];
            var index = 0;
            foreach (ImagedComboBoxItem ifo in internetComboBox.Items)
            {
                existingItems[index] = ifo;
                index++;
            }

            foreach (ImagedComboBoxItem item in existingItems)
            {
                bool keep = false;
                try
                {
                    if (item.Tag == null)
                    {
                        keep = true;
                    }
                    else
                    {
                        if (item.Tag is WindowsSavedProfilesClonableProfile itemProfile)
                        {
                            foreach (var wspcp in profiles)
                            {
                                if (!itemProfile.profileName.Equals(wspcp.profileName))
                                {
                                    continue;
                                }

                                keep = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!keep)
                {
                    repeaterComboBox.Items.Remove(item);
                }
            }

            // The drop-down starts as wide as the internet combo box and only grows. For example,
            // a 150-pixel control and SSIDs measuring 120 and 210 give a drop-down 210 wide.
            Graphics graphics = internetComboBox.CreateGraphics();
            var dropDownWidth = (float)internetComboBox.Width;
            ImagedComboBoxItem selectedItem = null;
            foreach (var wspcp in profiles)
            {
                // Null entries in the profile array are skipped.
                if (wspcp == null)
                {
                    continue;
                }

                var found = false;
                foreach (ImagedComboBoxItem existingItem in repeaterComboBox.Items)
                {
                    if (existingItem != null &&
                        existingItem.Tag is WindowsSavedProfilesClonableProfile existingProfile &&
                        wspcp.profileName.Equals(existingProfile.profileName))
                    {
                        found = true;
                        if (!wspcp.ssid.Equals(existingProfile.ssid) ||
                            wspcp.Status != existingProfile.Status)
                        {
                            if (wspcp.Status !=
                                WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                            {
                                existingItem.Icon = statusImageList.Images[1];
                            }

                            existingItem.Text = wspcp.ssid;
                            switch (wspcp.Status)
                            {
                                case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_2_4:
                                    existingItem.Text +=
                                        Resources.SettingsPanel_24GHz;
                                    break;
                                case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_5:
                                    existingItem.Text +=
                                        Resources.SettingsPanel_5GHz;
                                    break;
                            }

                            // Only the SSID is measured, without the band suffix added to the item
                            // text.
                            float textWidth = graphics.MeasureString(wspcp.ssid, repeaterComboBox.Font).Width;
                            if (textWidth > dropDownWidth)
                            {
                                dropDownWidth = textWidth;
                            }
                        }

                        existingItem.Tag = wspcp;
                        if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                        {
                            repeaterComboBox.Items.Insert(0, existingItem);
                        }

                        if (wspcp.profileName.Equals(selectedProfile))
                        {
                            selectedItem = existingItem;
                        }

                        break;
                    }
                }

                if (found)
                {
                    continue;
                }

                try
                {
                    // Building each item is wrapped so that a failure on one profile is logged and
                    // the loop goes on to the next.
                    var newItem = new ImagedComboBoxItem();
                    newItem.Text = wspcp.ssid;
                    newItem.Tag = wspcp;
                    // Connected profiles get image 3 from the status image list and disconnected
                    // ones get image 2.
                    if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                    {
                        newItem.Icon = statusImageList.Images[3];
                    }
                    else
                    {
                        newItem.Icon = statusImageList.Images[2];
                    }

                    // Only the two connected statuses add a band suffix. Any other status leaves
                    // the bare SSID as the text.
                    switch (wspcp.Status)
                    {
                        case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_2_4:
                            newItem.Text += Resources.SettingsPanel_24GHz;
                            break;
                        case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_5:
                            newItem.Text += Resources.SettingsPanel_5GHz;
                            break;
                    }

                    // Connected profiles are inserted at index 0, so among several connected
                    // profiles the last one processed ends up first. Disconnected profiles are
                    // appended in array order.
                    if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                    {
                        repeaterComboBox.Items.Insert(0, newItem);
                    }
                    else
                    {
                        repeaterComboBox.Items.Add(newItem);
                    }

                    // If several profiles match selectedProfile, the last one processed becomes
                    // the selection.
                    if (wspcp.profileName.Equals(selectedProfile))
                    {
                        selectedItem = newItem;
                    }

                    float textWidth = graphics.MeasureString(wspcp.ssid, repeaterComboBox.Font).Width;
                    if (textWidth > dropDownWidth)
                    {
                        dropDownWidth = textWidth;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }

            // Falls back to the first item when no profile matched selectedProfile. An empty list
            // is left with no selection.
            if (selectedItem != null)
            {
                repeaterComboBox.SelectedIndex = repeaterComboBox.Items.IndexOf(selectedItem);
            }
            else if (repeaterComboBox.Items.Count > 0)
            {
                repeaterComboBox.SelectedIndex = 0;
            }

            // Convert.ToInt32 rounds the float to the nearest integer and sends halves to the even
            // number, so 210.5 becomes 210.
            repeaterComboBox.DropDownWidth = Convert.ToInt32(dropDownWidth);
        }

        repeaterComboBox.ResumeLayout();
    }

    /// <summary>
    /// Syncs the internet list with the adapters passed in and then restores a selection. Along the
    /// way it gathers the distinct gateway MACs of non-WAN adapters with internet and the names of
    /// restricted adapters, which feed two one-time notices at the end.
    /// </summary>
    private void RefreshInternetInterfaces(string selectedGuid, InterfaceData[] interfaces)
    {
        var gatewayMacs = new List<string>();
        var restrictedAdapterNames = new List<string>();
        var hasRestrictedLink = false;
        var suppressGatewayMessage = false;
        internetComboBox.SuspendLayout();
        int index;
        // With no adapters, the list is rebuilt with just the two fixed string-tagged entries:
        // no-sharing first, automatic second. No selection or width step runs on this path.
        if (interfaces == null || interfaces.Length < 1)
        {
            internetComboBox.Items.Clear();
            index = internetComboBox.Items.Add(new ImagedComboBoxItem
            {
                Text = Resources.SettingsPanel_NoInternetSharing,
                Tag = StringLookup.cla(1249644536)
            });
            index = internetComboBox.Items.Add(new ImagedComboBoxItem
            {
                Text = AutomaticLabelText(),
                Tag = StringLookup.cla(1249644487)
            });
        }
        else
        {
            // Items are first copied into an array so the loop below can remove entries from the
            // combo box while walking the copy.
            ImagedComboBoxItem[] existingItems = new ImagedComboBoxItem[internetComboBox.Items.Count];
            index = 0;
            foreach (ImagedComboBoxItem ifo in internetComboBox.Items)
            {
                existingItems[index] = ifo;
                index++;
            }

            foreach (ImagedComboBoxItem item in existingItems)
            {
                bool keep = false;
                try
                {
                    // String-tagged fixed entries always stay. Adapter items stay only while some
                    // adapter in the new array has the same GUID by CompareGuidStrings. Items with
                    // any other tag, or whose test throws, are removed because keep stays false.
                    if (item.Tag is string)
                    {
                        keep = true;
                    }
                    else
                    {
                        if (item.Tag is InterfaceData itemInterface)
                        {
                            foreach (InterfaceData currentInterface in interfaces)
                            {
                                if (!Comparators.CompareGuidStrings(itemInterface.Guid, currentInterface.Guid))
                                {
                                    continue;
                                }

                                keep = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!keep)
                {
                    internetComboBox.Items.Remove(item);
                }
            }

            Graphics graphics = internetComboBox.CreateGraphics();
            // As in the repeater list, the width starts at the control's width and only grows to
            // the widest measured adapter name.
            var dropDownWidth = (float)internetComboBox.Width;
            foreach (InterfaceData adapter in interfaces)
            {
                // NdisLwf and NatMultiply adapters are never listed and are left out of the
                // gateway and restricted tallies.
                if (adapter == null || adapter.Type == InterfaceType.NdisLwf ||
                    adapter.Type == InterfaceType.NatMultiply)
                {
                    continue;
                }

                // One adapter with this hardware ID is enough to suppress the gateway notice at
                // the end of the method.
                if (adapter.HardwareId ==
                    StringLookup.cla(1249672092))
                {
                    suppressGatewayMessage = true;
                }

                // Gateway MACs are kept without duplicates, so two adapters sharing one gateway
                // MAC count once. WAN adapters are left out of the tally.
                if (adapter.hasInternet)
                {
                    var type = adapter.Type;
                    if (type != InterfaceType.Wan && !gatewayMacs.Contains(adapter.GwMac))
                    {
                        gatewayMacs.Add(adapter.GwMac);
                    }
                }

                // Restricted adapters are recorded by name for the one-time notice after the list
                // is built.
                if (adapter.ExtraData.rii != null && adapter.ExtraData.rii.Restricted)
                {
                    hasRestrictedLink = true;
                    restrictedAdapterNames.Add(adapter.Name);
                }

                var found = false;
                foreach (ImagedComboBoxItem item in internetComboBox.Items)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    if (item.Tag is InterfaceData existingInterface &&
                        Comparators.CompareGuidStrings(existingInterface.Guid, adapter.Guid))
                    {
                        // The icon index comes from GetInterfacePriority and is refreshed only
                        // when the adapter's type or internet status differs from the stored data.
                        if (existingInterface.Type != adapter.Type ||
                            existingInterface.hasInternet != adapter.hasInternet)
                        {
                            item.Icon =
                                statusImageList.Images[this.GetInterfacePriority(adapter)];
                        }

                        // A missing wii on either side counts as an empty network name, so an
                        // adapter gaining or losing its Wi-Fi data counts as a name change.
                        var networkNameChanged = false;
                        var oldNetworkName = string.Empty;
                        if (existingInterface.ExtraData.wii != null)
                        {
                            oldNetworkName = existingInterface.ExtraData.wii.NetworkName;
                        }

                        var newNetworkName = string.Empty;
                        if (adapter.ExtraData.wii != null)
                        {
                            newNetworkName = adapter.ExtraData.wii.NetworkName;
                        }

                        if (!Comparators.areStringsEqual(oldNetworkName, newNetworkName))
                        {
                            networkNameChanged = true;
                        }

                        if (networkNameChanged || !Comparators.areStringsEqual(existingInterface.Name, adapter.Name))
                        {
                            // With a network name, the text is the network name, then the adapter
                            // name between two fixed strings. Without one, it is the adapter name
                            // alone.
                            if (!string.IsNullOrEmpty(newNetworkName))
                            {
                                item.Text = newNetworkName +
                                                           StringLookup.cla(1249646348) +
                                                           adapter.Name +
                                                           StringLookup.cla(1249651829);
                            }
                            else
                            {
                                item.Text = adapter.Name;
                            }
                        }

                        // The stored tag is replaced with the new data, so later comparisons and
                        // ValidateBridge read the current state.
                        item.Tag = adapter;
                        found = true;
                        // The internet check re-runs only when the refreshed item is the current
                        // selection. It uses a throwaway flag and tooltip.
                        if (internetComboBox.SelectedItem != item)
                        {
                            break;
                        }

                        var hasIssue = false;
                        var errorDetailTooltip = string.Empty;
                        this.ValidateInternet(ref hasIssue, ref errorDetailTooltip);
                        break;
                    }
                }

                if (found)
                {
                    continue;
                }

                try
                {
                    var newItem = new ImagedComboBoxItem();
                    var networkName = string.Empty;
                    if (adapter.ExtraData.wii != null)
                    {
                        networkName = adapter.ExtraData.wii.NetworkName;
                    }

                    if (string.IsNullOrEmpty(networkName))
                    {
                        newItem.Text = adapter.Name;
                    }
                    else
                    {
                        newItem.Text = networkName + StringLookup.cla(1249646348) +
                                                   adapter.Name + StringLookup.cla(1249651829);
                    }

                    // A restricted adapter gets the pro-feature message appended to its label
                    // unless the catalog filter with Order 3 passes. The same filter test guards
                    // the restricted-adapter notice below.
                    if (adapter.ExtraData.rii != null && adapter.ExtraData.rii.Restricted)
                    {
                        ProductCatalog catalog = ProductCatalog.LoadFromResource();
                        var allowed = false;
                        foreach (PrioritizedFilter filter in catalog.Products)
                        {
                            if (filter.Order == 3)
                            {
                                allowed = filter.Filter(catalog);
                                break;
                            }
                        }

                        if (!allowed)
                        {
                            newItem.Text += MainForm.GetProFeatureMessage();
                        }
                    }

                    newItem.Icon = statusImageList.Images[this.GetInterfacePriority(adapter)];
                    newItem.Tag = adapter;
                    internetComboBox.Items.Add(newItem);
                    // Only the adapter name is measured, not the full label with its network name,
                    // when widening the drop-down.
                    SizeF sizeF = graphics.MeasureString(adapter.Name, internetComboBox.Font);
                    var textWidth = sizeF.Width;
                    if (textWidth > dropDownWidth)
                    {
                        dropDownWidth = textWidth;
                    }
                }
                catch (Exception ex)
                {
                    // A failure building one item is logged, and that adapter is left out of the
                    // list.
                    log.Error(ex);
                }
            }

            // SelectBestInterface picks the item only when no GUID was passed and ConfiguredToRun2
            // is off. Otherwise the list is searched for hotspotSettings.internetGuid;
            // selectedGuid only chooses between the two branches.
            if (string.IsNullOrEmpty(selectedGuid) && !hotspotSettings.ConfiguredToRun2)
            {
                try
                {
                    this.SelectBestInterface();
                }
                catch (Exception ex)
                {
                    log.Error(StringLookup.cla(1249660252), ex);
                }
            }
            else
            {
                index = 0;
                foreach (ImagedComboBoxItem ifo2 in internetComboBox.Items)
                {
                    if (ifo2 == null)
                    {
                        continue;
                    }

                    var pg = ifo2;
                    if (pg.Tag is InterfaceData itemInterface)
                    {
                        if (Comparators.CompareGuidStrings(itemInterface.Guid, hotspotSettings.internetGuid))
                        {
                            // SelectedIndex is written only when it differs, so an unchanged
                            // selection is not set again.
                            if (internetComboBox.SelectedIndex != index)
                            {
                                internetComboBox.SelectedIndex = index;
                            }

                            break;
                        }
                    }
                    else
                    {
                        // A string-tagged entry matches only when the saved value and the tag are
                        // the same fixed string. This is how the no-sharing and automatic choices
                        // are restored.
                        if (pg.Tag is string tag && (hotspotSettings.internetGuid == StringLookup.cla(1249644536) &&
                                                       tag == StringLookup.cla(1249644536) ||
                                                       hotspotSettings.internetGuid == StringLookup.cla(1249644487) &&
                                                       tag == StringLookup.cla(1249644487)))
                        {
                            if (internetComboBox.SelectedIndex != index)
                            {
                                internetComboBox.SelectedIndex = index;
                            }

                            break;
                        }
                    }

                    index++;
                }

                // If the loop finishes without a match, index equals the item count and the first
                // entry is selected. For example, 4 items and no match give index 4, so index 0.
                if (index == internetComboBox.Items.Count && internetComboBox.Items.Count > 0)
                {
                    internetComboBox.SelectedIndex = 0;
                }
            }

            internetComboBox.DropDownWidth = Convert.ToInt32(dropDownWidth);
        }

        internetComboBox.ResumeLayout();

        // The restricted-adapter notice is considered at most once per panel instance.
        // mobileWarningShown is set before the option and catalog are checked, so a pass with the
        // option off still uses up the one chance.
        if (!mobileWarningShown && hasRestrictedLink)
        {
            mobileWarningShown = true;
            if (UIOptionsStore.GetOptions().show3GMessage)
            {
                ProductCatalog catalog = ProductCatalog.LoadFromResource();
                var allowed = false;
                foreach (PrioritizedFilter filter in catalog.Products)
                {
                    if (filter.Order == 3)
                    {
                        allowed = filter.Filter(catalog);
                        break;
                    }
                }

                if (!allowed)
                {
                    var names = string.Empty;
                    foreach (string name in restrictedAdapterNames)
                    {
                        // Every name is followed by the fixed separator, the last one included. So
                        // adapters A and B give A, separator, B, separator before URL encoding.
                        names = names + name + StringLookup.cla(1249660178);
                    }

                    // The encoded names are sent to Lib.DoN as the second pair of the collection,
                    // after a fixed key and value.
                    Lib.DoN(new NameValueCollection
                    {
                        { StringLookup.cla(1249660186), StringLookup.cla(1249660129) },
                        { StringLookup.cla(1249660146), HttpUtility.UrlEncode(names) }
                    });
                }
            }
        }

        // More than one distinct gateway MAC sets pendingSave. The notice is then shown only if no
        // adapter had the suppressing hardware ID and the user option allows it. While pendingSave
        // stays true, this branch does not run again.
        if (!pendingSave && gatewayMacs.Count > 1)
        {
            pendingSave = true;
            if (!suppressGatewayMessage && UIOptionsStore.GetOptions().showSpeedifyMessage)
            {
                Lib.DoN(StringLookup.cla(1249660157), (NameValueCollection)null);
            }
        }
    }
}
