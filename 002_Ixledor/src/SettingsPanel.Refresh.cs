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
    /// Shows the network error and returns it in text when the bridge profile is selected but
    /// bridging cannot be used. A public-IP internet adapter only raises an adapter warning. Sets
    /// window to true on an error and never back to false, so a flag passed through several
    /// validators stays true once any of them fails.
    /// </summary>
    private void ValidateBridge(ref bool window, ref string text)
    {
        var flag = false;
        var warned = false;
        try
        {
            // A null profile name throws here. The catch below reports that as an unknown error
            // rather than passing it up.
            if (!GetSelectedProfileName().Equals(BridgeAdapterName))
            {
                return;
            }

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

            // The filter with Order 17 decides whether bridging is allowed. If no filter has that
            // order, allowed stays false and bridging is refused.
            if (!allowed)
            {
                text = Resources.SettingsPanel_Bridge_Unavailable + MainForm.GetMaxFeatureMessage();
                ShowNetworkError(MainForm.GetMaxFeatureMessage(), text, null);
                flag = true;
                return;
            }

            if (internetComboBox.SelectedItem != null)
            {
                var imagedComboBoxItem = internetComboBox.SelectedItem;
                if (imagedComboBoxItem != null)
                {
                    // String tags mark the two fixed entries that RefreshInternetInterfaces adds:
                    // the automatic choice and no internet sharing. Neither names a real adapter
                    // to bridge to.
                    if (imagedComboBoxItem.Tag is string tag)
                    {
                        if (tag == StringLookup.cla(1249644487))
                        {
                            text = Resources.SettingsPanel_Bridge_Auto;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }

                        if (tag == StringLookup.cla(1249644536))
                        {
                            text = Resources.SettingsPanel_Bridge_NoInet;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }
                    }

                    // These two checks use the displayed text, so they apply whatever kind of tag
                    // the item carries. They also run before any state check.
                    var text2 = imagedComboBoxItem.Text;
                    if (ContainsMarkerA(text2))
                    {
                        text = Resources.SettingsPanel_Bridge_Speedify;
                        ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                        flag = true;
                        return;
                    }

                    if (IsKnownName(text2))
                    {
                        text = Resources.SettingsPanel_Bridge_Dispatch;
                        ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                        flag = true;
                        return;
                    }

                    if (imagedComboBoxItem.Tag is InterfaceData tag2)
                    {
                        if (tag2.State == InterfaceState.Disconnected)
                        {
                            text = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }

                        if (tag2.State == InterfaceState.Disabled || tag2.State == InterfaceState.Unplugged)
                        {
                            text = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }

                        if (tag2.State == InterfaceState.Unknown)
                        {
                            text = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }

                        // A Wi-Fi adapter that reports channel -1 gets the same message as a
                        // disconnected one.
                        if (tag2.Type == InterfaceType.WiFi && tag2.ExtraData != null &&
                            tag2.ExtraData.wii != null &&
                            tag2.ExtraData.wii.Channel == -1)
                        {
                            text = Resources.SettingsPanel_Bridge_Disconnected;
                            ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                            flag = true;
                            return;
                        }

                        switch (tag2.Type)
                        {
                            case InterfaceType.GsmUsb:
                            case InterfaceType.CdmaUsb:
                            case InterfaceType.HilinkUsb:
                                text = Resources.SettingsPanel_Bridge_Mobile;
                                ShowNetworkError(Resources.SettingsPanel_Bridge_Unavailable, text, null);
                                flag = true;
                                return;
                        }

                        // A non-private address is only a warning. The window flag stays
                        // untouched, so saving can go ahead.
                        if (!IpFunctions.IsPrivateIpRange(tag2.Ip))
                        {
                            text = Resources.SettingsPanel_Bridge_Public;
                            ShowAdapterError(Resources.SettingsPanel_Bridge_PublicShort, text, null);
                            warned = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex3)
        {
            text = Resources.SettingsPanel_Bridge_Error;
            log.Error(StringLookup.cla(1249660278), ex3);
            ShowNetworkError(Resources.SettingsPanel_Unknown, text, null);
            flag = true;
        }
        finally
        {
            // Every exit runs this block, including the early return when bridging isn't selected.
            // On success it clears the network error. It clears the adapter warning unless the
            // public-IP check raised it just now.
            if (flag)
            {
                window = true;
            }
            else
            {
                ShowNetworkError(null, null, null);
            }

            if (!warned)
            {
                ShowAdapterError(null, null, null);
            }
        }
    }

    private void ApplyInternetConfig()
    {
        try
        {
            bool foo1 = false;
            string foo2 = string.Empty;
            // Internet runs before bridge, and both share one flag, so a failure in either leaves
            // it true.
            this.ValidateInternet(ref foo1, ref foo2);
            this.ValidateBridge(ref foo1, ref foo2);
            this.CheckSettingsChanged();
        }
        catch (Exception ex)
        {
            // Each section reports under its own error number. The main form is then shown and
            // activated so the report is not left behind it.
            ErrorReporter.ShowErrorForException(new Errors
            {
                errorText = Resources.ErrorNumbers_UI_CONFIG_INET,
                errorCode = 3473932291u
            }, Resources.Error, log, ex, null);
            MainForm.GetInstance().ShowAndActivate();
        }
    }

    private void ApplyRepeaterConfig()
    {
        try
        {
            var value = false;
            var object2 = string.Empty;
            this.ValidateRepeater(ref value, ref object2);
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

    private void ApplyModeConfig()
    {
        try
        {
            var value = false;
            var object2 = string.Empty;
            this.ValidateMode(ref value, ref object2);
            // When ValidateMode reports an error, all mode-specific panels are hidden first. The
            // flag then carries through the remaining validators, so it stays true even if they
            // pass.
            if (value)
            {
                adapterPanel.Visible = false;
                directPanel.Visible = false;
                bridgePanel.Visible = false;
                firewallLayout.Visible = false;
                disabledPanel.Visible = false;
            }

            this.ValidateFiveGhz(ref value, ref object2);
            this.ValidatePassword(ref value, ref object2);
            this.ValidateInternet(ref value, ref object2);
            this.ValidateBridge(ref value, ref object2);
            this.ValidateShareOver(ref value, ref object2);
            this.ValidateSsid(ref value, ref object2);
            this.ValidateRepeater(ref value, ref object2);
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
            bool foo1 = false;
            string foo2 = string.Empty;
            this.ValidatePassword(ref foo1, ref foo2);
            // Clears the text so ValidateSsid starts from an empty string rather than what
            // ValidatePassword left. The flag is not reset and carries over.
            foo2 = string.Empty;
            this.ValidateSsid(ref foo1, ref foo2);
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
            var value = false;
            var object2 = string.Empty;
            this.ValidateShareOver(ref value, ref object2);
            this.ValidateInternet(ref value, ref object2);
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
            var value = false;
            var object2 = string.Empty;
            this.ValidateFiveGhz(ref value, ref object2);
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
            var value = false;
            var object2 = string.Empty;
            this.ValidateBridge(ref value, ref object2);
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
            bool foo1 = false;
            string foo2 = string.Empty;
            this.ValidateSsid(ref foo1, ref foo2);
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

    private void RefreshWifiProfiles(string selectedProfile, WindowsSavedProfilesClonableProfile[] profiles)
    {
        // Every change to the list happens between SuspendLayout and ResumeLayout. ResumeLayout
        // runs even when profiles is null, which leaves the list empty.
        repeaterComboBox.SuspendLayout();
        repeaterComboBox.Items.Clear();
        if (profiles != null)
        {
            ImagedComboBoxItem[] array = new ImagedComboBoxItem[internetComboBox.Items.Count];
            var num = 0;
            foreach (ImagedComboBoxItem ifo in internetComboBox.Items)
            {
                array[num] = ifo;
                num++;
            }

            ImagedComboBoxItem[] array2 = array;
            foreach (ImagedComboBoxItem imagedComboBoxItem in array2)
            {
                bool flag = false;
                try
                {
                    var ifo = imagedComboBoxItem;
                    if (ifo.Tag == null)
                    {
                        flag = true;
                    }
                    else
                    {
                        if (ifo.Tag is WindowsSavedProfilesClonableProfile windowsSavedProfilesClonableProfile)
                        {
                            WindowsSavedProfilesClonableProfile[] array3 = profiles;
                            foreach (var wspcp in array3)
                            {
                                if (!windowsSavedProfilesClonableProfile.profileName.Equals(wspcp.profileName))
                                {
                                    continue;
                                }

                                flag = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!flag)
                {
                    repeaterComboBox.Items.Remove(imagedComboBoxItem);
                }
            }

            Graphics graphics = internetComboBox.CreateGraphics();
            var val = (float)internetComboBox.Width;
            ImagedComboBoxItem imagedComboBoxItem2 = null;
            foreach (var wspcp in profiles)
            {
                // Null entries in profiles are skipped.
                if (wspcp == null)
                {
                    continue;
                }

                var flag2 = false;
                foreach (ImagedComboBoxItem imagedComboBoxItem3 in repeaterComboBox.Items)
                {
                    if (imagedComboBoxItem3 != null &&
                        imagedComboBoxItem3.Tag is WindowsSavedProfilesClonableProfile windowsSavedProfilesClonableProfile2 &&
                        wspcp.profileName.Equals(windowsSavedProfilesClonableProfile2.profileName))
                    {
                        flag2 = true;
                        if (!wspcp.ssid.Equals(windowsSavedProfilesClonableProfile2.ssid) ||
                            wspcp.Status != windowsSavedProfilesClonableProfile2.Status)
                        {
                            if (wspcp.Status !=
                                WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                            {
                                imagedComboBoxItem3.Icon = statusImageList.Images[1];
                            }

                            imagedComboBoxItem3.Text = wspcp.ssid;
                            switch (wspcp.Status)
                            {
                                case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_2_4:
                                    imagedComboBoxItem3.Text +=
                                        Resources.SettingsPanel_24GHz;
                                    break;
                                case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_5:
                                    imagedComboBoxItem3.Text +=
                                        Resources.SettingsPanel_5GHz;
                                    break;
                            }

                            float num2 = graphics.MeasureString(wspcp.ssid, repeaterComboBox.Font).Width;
                            if (num2 > val)
                            {
                                val = num2;
                            }
                        }

                        imagedComboBoxItem3.Tag = wspcp;
                        if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                        {
                            repeaterComboBox.Items.Insert(0, imagedComboBoxItem3);
                        }

                        if (wspcp.profileName.Equals(selectedProfile))
                        {
                            imagedComboBoxItem2 = imagedComboBoxItem3;
                        }

                        break;
                    }
                }

                if (flag2)
                {
                    continue;
                }

                try
                {
                    var imagedComboBoxItem4 = new ImagedComboBoxItem();
                    imagedComboBoxItem4.Text = wspcp.ssid;
                    imagedComboBoxItem4.Tag = wspcp;
                    // Connected profiles are inserted at the top and disconnected ones appended.
                    // Connected entries therefore come first, the last one seen on top.
                    if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                    {
                        imagedComboBoxItem4.Icon = statusImageList.Images[3];
                    }
                    else
                    {
                        imagedComboBoxItem4.Icon = statusImageList.Images[2];
                    }

                    // Only the two connected statuses add a band suffix. Other statuses leave the
                    // label as the bare SSID.
                    switch (wspcp.Status)
                    {
                        case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_2_4:
                            imagedComboBoxItem4.Text += Resources.SettingsPanel_24GHz;
                            break;
                        case WindowsSavedProfilesProfileConnectionStatus.CONNECTED_5:
                            imagedComboBoxItem4.Text += Resources.SettingsPanel_5GHz;
                            break;
                    }

                    if (wspcp.Status != WindowsSavedProfilesProfileConnectionStatus.DISCONNECTED)
                    {
                        repeaterComboBox.Items.Insert(0, imagedComboBoxItem4);
                    }
                    else
                    {
                        repeaterComboBox.Items.Add(imagedComboBoxItem4);
                    }

                    if (wspcp.profileName.Equals(selectedProfile))
                    {
                        imagedComboBoxItem2 = imagedComboBoxItem4;
                    }

                    float num3 = graphics.MeasureString(wspcp.ssid, repeaterComboBox.Font).Width;
                    if (num3 > val)
                    {
                        val = num3;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }

            // The previously selected profile is kept if present, otherwise the first entry. An
            // empty list leaves the selection alone.
            if (imagedComboBoxItem2 != null)
            {
                repeaterComboBox.SelectedIndex = repeaterComboBox.Items.IndexOf(imagedComboBoxItem2);
            }
            else if (repeaterComboBox.Items.Count > 0)
            {
                repeaterComboBox.SelectedIndex = 0;
            }

            // The drop-down is at least as wide as the combo, and widens to the longest measured
            // SSID. The band suffix is not measured.
            repeaterComboBox.DropDownWidth = Convert.ToInt32(val);
        }

        repeaterComboBox.ResumeLayout();
    }

    private void RefreshInternetInterfaces(string selectedGuid, InterfaceData[] interfaces)
    {
        var list = new List<string>();
        var list2 = new List<string>();
        var flag3 = false;
        var flag4 = false;
        internetComboBox.SuspendLayout();
        int num2;
        // With no adapters, the list holds only the two fixed entries. No selection or drop-down
        // width is set. The warnings below still run, but nothing was collected for them.
        if (interfaces == null || interfaces.Length < 1)
        {
            internetComboBox.Items.Clear();
            num2 = internetComboBox.Items.Add(new ImagedComboBoxItem
            {
                Text = Resources.SettingsPanel_NoInternetSharing,
                Tag = StringLookup.cla(1249644536)
            });
            num2 = internetComboBox.Items.Add(new ImagedComboBoxItem
            {
                Text = AutomaticLabelText(),
                Tag = StringLookup.cla(1249644487)
            });
        }
        else
        {
            // The items are copied to an array first, so entries can be removed without changing
            // the collection being enumerated.
            ImagedComboBoxItem[] array = new ImagedComboBoxItem[internetComboBox.Items.Count];
            num2 = 0;
            foreach (ImagedComboBoxItem ifo in internetComboBox.Items)
            {
                array[num2] = ifo;
                num2++;
            }

            ImagedComboBoxItem[] array2 = array;
            foreach (ImagedComboBoxItem imagedComboBoxItem in array2)
            {
                bool flag = false;
                try
                {
                    var ifo = imagedComboBoxItem;
                    // The fixed string-tagged entries are always kept. Adapter entries stay only
                    // while an adapter with the same Guid is still present. Items with any other
                    // tag, or whose comparison throws, are removed.
                    if (ifo.Tag is string)
                    {
                        flag = true;
                    }
                    else
                    {
                        if (ifo.Tag is InterfaceData interfaceData)
                        {
                            InterfaceData[] array3 = interfaces;
                            foreach (InterfaceData interfaceData2 in array3)
                            {
                                if (!Comparators.CompareGuidStrings(interfaceData.Guid, interfaceData2.Guid))
                                {
                                    continue;
                                }

                                flag = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!flag)
                {
                    internetComboBox.Items.Remove(imagedComboBoxItem);
                }
            }

            Graphics graphics = internetComboBox.CreateGraphics();
            var val = (float)internetComboBox.Width;
            foreach (InterfaceData interfaceData3 in interfaces)
            {
                // These adapter types are neither listed nor counted toward the restricted-link or
                // gateway warnings.
                if (interfaceData3 == null || interfaceData3.Type == InterfaceType.NdisLwf ||
                    interfaceData3.Type == InterfaceType.NatMultiply)
                {
                    continue;
                }

                if (interfaceData3.HardwareId ==
                    StringLookup.cla(1249672092))
                {
                    // Seeing this hardware id anywhere in the set suppresses the several-gateways
                    // message below.
                    flag4 = true;
                }

                // Collects distinct gateway MACs of internet-bearing adapters, leaving out Wan
                // ones. Two adapters behind one gateway give a count of 1. Two behind different
                // gateways give 2, which triggers the message at the end.
                if (interfaceData3.hasInternet)
                {
                    var type = interfaceData3.Type;
                    if (type != InterfaceType.Wan && !list.Contains(interfaceData3.GwMac))
                    {
                        list.Add(interfaceData3.GwMac);
                    }
                }

                // Restricted links are remembered by name for the one-time notice after the list
                // is built.
                if (interfaceData3.ExtraData.rii != null && interfaceData3.ExtraData.rii.Restricted)
                {
                    flag3 = true;
                    list2.Add(interfaceData3.Name);
                }

                var flag5 = false;
                foreach (ImagedComboBoxItem imagedComboBoxItem2 in internetComboBox.Items)
                {
                    if (imagedComboBoxItem2 == null)
                    {
                        continue;
                    }

                    ImagedComboBoxItem imagedComboBoxItem3 = imagedComboBoxItem2;
                    if (imagedComboBoxItem3.Tag is InterfaceData interfaceData4 &&
                        Comparators.CompareGuidStrings(interfaceData4.Guid, interfaceData3.Guid))
                    {
                        // The icon is recomputed only when type or internet availability changed,
                        // since GetInterfacePriority picks the image index from those.
                        if (interfaceData4.Type != interfaceData3.Type ||
                            interfaceData4.hasInternet != interfaceData3.hasInternet)
                        {
                            imagedComboBoxItem3.Icon =
                                statusImageList.Images[this.GetInterfacePriority(interfaceData3)];
                        }

                        var flag6 = false;
                        var str2 = string.Empty;
                        if (interfaceData4.ExtraData.wii != null)
                        {
                            str2 = interfaceData4.ExtraData.wii.NetworkName;
                        }

                        var str3 = string.Empty;
                        if (interfaceData3.ExtraData.wii != null)
                        {
                            str3 = interfaceData3.ExtraData.wii.NetworkName;
                        }

                        if (!Comparators.areStringsEqual(str2, str3))
                        {
                            flag6 = true;
                        }

                        // The label is rebuilt only when the Wi-Fi network name or the adapter
                        // name changed. With a network name it reads network name, separator,
                        // adapter name, closing text. Without one it is just the adapter name.
                        if (flag6 || !Comparators.areStringsEqual(interfaceData4.Name, interfaceData3.Name))
                        {
                            if (!string.IsNullOrEmpty(str3))
                            {
                                imagedComboBoxItem3.Text = str3 +
                                                           StringLookup.cla(1249646348) +
                                                           interfaceData3.Name +
                                                           StringLookup.cla(1249651829);
                            }
                            else
                            {
                                imagedComboBoxItem3.Text = interfaceData3.Name;
                            }
                        }

                        // The tag always takes the fresh data, so the next refresh and the
                        // validators compare against the current state.
                        imagedComboBoxItem3.Tag = interfaceData3;
                        flag5 = true;
                        // Only for the currently selected entry is the internet choice
                        // revalidated, so its messages follow the adapter's new state. The result
                        // flag and text are discarded.
                        if (internetComboBox.SelectedItem != imagedComboBoxItem2)
                        {
                            break;
                        }

                        var value = false;
                        var object2 = string.Empty;
                        this.ValidateInternet(ref value, ref object2);
                        break;
                    }
                }

                if (flag5)
                {
                    continue;
                }

                try
                {
                    var imagedComboBoxItem4 = new ImagedComboBoxItem();
                    var text = string.Empty;
                    if (interfaceData3.ExtraData.wii != null)
                    {
                        text = interfaceData3.ExtraData.wii.NetworkName;
                    }

                    if (string.IsNullOrEmpty(text))
                    {
                        imagedComboBoxItem4.Text = interfaceData3.Name;
                    }
                    else
                    {
                        imagedComboBoxItem4.Text = text + StringLookup.cla(1249646348) +
                                                   interfaceData3.Name + StringLookup.cla(1249651829);
                    }

                    // A restricted link gets the pro-feature suffix when the filter with Order 3
                    // refuses. Entries that already exist are not given the suffix here.
                    if (interfaceData3.ExtraData.rii != null && interfaceData3.ExtraData.rii.Restricted)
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
                            imagedComboBoxItem4.Text += MainForm.GetProFeatureMessage();
                        }
                    }

                    imagedComboBoxItem4.Icon = statusImageList.Images[this.GetInterfacePriority(interfaceData3)];
                    imagedComboBoxItem4.Tag = interfaceData3;
                    internetComboBox.Items.Add(imagedComboBoxItem4);
                    // The width is measured on the adapter name only. It starts at the combo's own
                    // width, so with a 200 px combo and a 260 px widest name, DropDownWidth
                    // becomes 260.
                    SizeF sizeF = graphics.MeasureString(interfaceData3.Name, internetComboBox.Font);
                    var num3 = sizeF.Width;
                    if (num3 > val)
                    {
                        val = num3;
                    }
                }
                catch (Exception ex4)
                {
                    log.Error(ex4);
                }
            }

            // With no saved choice and the hotspot not configured to run, SelectBestInterface
            // picks the entry. Its failure is logged and the refresh carries on.
            if (string.IsNullOrEmpty(selectedGuid) && !hotspotSettings.ConfiguredToRun2)
            {
                try
                {
                    this.SelectBestInterface();
                }
                catch (Exception ex5)
                {
                    log.Error(StringLookup.cla(1249660252), ex5);
                }
            }
            else
            {
                // The match uses hotspotSettings.internetGuid. selectedGuid only decides which
                // branch runs. A string-tagged entry matches only when the setting holds that same
                // marker.
                num2 = 0;
                foreach (ImagedComboBoxItem ifo2 in internetComboBox.Items)
                {
                    if (ifo2 == null)
                    {
                        continue;
                    }

                    var pg = ifo2;
                    if (pg.Tag is InterfaceData interfaceData5)
                    {
                        if (Comparators.CompareGuidStrings(interfaceData5.Guid, hotspotSettings.internetGuid))
                        {
                            if (internetComboBox.SelectedIndex != num2)
                            {
                                internetComboBox.SelectedIndex = num2;
                            }

                            break;
                        }
                    }
                    else
                    {
                        if (pg.Tag is string text2 && (hotspotSettings.internetGuid == StringLookup.cla(1249644536) &&
                                                       text2 == StringLookup.cla(1249644536) ||
                                                       hotspotSettings.internetGuid == StringLookup.cla(1249644487) &&
                                                       text2 == StringLookup.cla(1249644487)))
                        {
                            if (internetComboBox.SelectedIndex != num2)
                            {
                                internetComboBox.SelectedIndex = num2;
                            }

                            break;
                        }
                    }

                    num2++;
                }

                // If the loop finishes without a match, num2 equals the item count and the first
                // entry is selected. For example, 4 items and no match give num2 4, so index 0.
                if (num2 == internetComboBox.Items.Count && internetComboBox.Items.Count > 0)
                {
                    internetComboBox.SelectedIndex = 0;
                }
            }

            internetComboBox.DropDownWidth = Convert.ToInt32(val);
        }

        internetComboBox.ResumeLayout();

        // mobileWarningShown is set before the option is read. Turning the option off therefore
        // still uses up the single notice.
        if (!mobileWarningShown && flag3)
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
                    foreach (string name in list2)
                    {
                        // The separator follows every name, the last one included. The joined list
                        // is URL-encoded before being passed on.
                        names = names + name + StringLookup.cla(1249660178);
                    }

                    Lib.DoN(new NameValueCollection
                    {
                        { StringLookup.cla(1249660186), StringLookup.cla(1249660129) },
                        { StringLookup.cla(1249660146), HttpUtility.UrlEncode(names) }
                    });
                }
            }
        }

        // pendingSave limits the gateway message to one time. It is set even when the hardware-id
        // flag or the option suppresses the message.
        if (!pendingSave && list.Count > 1)
        {
            pendingSave = true;
            if (!flag4 && UIOptionsStore.GetOptions().showSpeedifyMessage)
            {
                Lib.DoN(StringLookup.cla(1249660157), (NameValueCollection)null);
            }
        }
    }
}
