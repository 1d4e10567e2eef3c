/*
 * Checks the settings panel's inputs, shows each result in its own error or notice widgets, and
 * builds random keys for the password box. ValidateSettings runs its checks in a fixed order and
 * passes each one the same ref hasError flag plus scratch text. A Check method reports a problem
 * through a Show* wrapper around SetFieldError. In its finally block it either raises hasError or
 * clears its widgets, so widgets left from an earlier run are reset when the problem is gone.
 * Several checks read the shared interfaceList through the Has* helpers. The static key generators
 * all draw indices from one shared RandomNumberGenerator.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Ixledor.Branding;
using Ixledor.Library;
using Ixledor.NAT.Interfaces;
using Ixledor.ServiceComms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using log4net;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;
using Tongue = Ixledor.LibTongue.Properties.Resources;

internal sealed partial class SettingsPanel : UserControl {
    /// <summary>
    /// One cryptographic generator shared by NextSecureIndex, and through it by GenerateRandomHex
    /// and GenerateReadableKey.
    /// </summary>
    static readonly RandomNumberGenerator secureRandom = RandomNumberGenerator.Create();

    /// <summary>
    /// Shows or hides one error label and its ErrorBox. Empty or null errorText hides and disables
    /// both, so every Show* wrapper called with (null, null, null) clears its field. Otherwise the
    /// label shows errorText. The tooltip and ErrorBox get errorTextShort when it is non-empty,
    /// else errorText. Callers often pass their long text second, so the label shows the first
    /// argument and the hover shows the second.
    /// </summary>
    void SetFieldError(ErrorBox errorProvider, Label label, string errorText, string errorTextShort, string name) {
        try {
            if (string.IsNullOrEmpty(errorText)) {
                label.Visible = false;
                errorProvider.Visible = false;
                errorProvider.Enabled = false;
            } else {
                label.Visible = true;
                errorProvider.Visible = true;
                errorProvider.Enabled = true;
                label.Text = errorText;
                // The two branches differ only in which text goes to the tooltip and the ErrorBox.
                // Each tooltip call has its own try, so a tooltip failure is logged and the
                // ErrorBox is still updated.
                if (string.IsNullOrEmpty(errorTextShort)) {
                    try {
                        toolTip1.SetToolTip(label, errorText);
                    } catch (Exception ex) {
                        logger.Error(Tongue.SettingsPanel_error_TooltipFailed, ex);
                    }
                    errorProvider.SetError(errorText, name);
                } else {
                    try {
                        toolTip1.SetToolTip(label, errorTextShort);
                    } catch (Exception ex) {
                        logger.Error(Tongue.SettingsPanel_error_TooltipFailed, ex);
                    }
                    errorProvider.SetError(errorTextShort, name);
                }
                // A non-blank name is stored in the label's Tag and gets a hand cursor, which
                // marks the label as clickable. A blank name resets both, so a later plain message
                // does not keep the Tag from an earlier one.
                if (string.IsNullOrWhiteSpace(name)) {
                    label.Tag = null;
                    label.Cursor = Cursors.Default;
                } else {
                    label.Tag = name;
                    label.Cursor = Cursors.Hand;
                }
            }
        } catch (Exception ex) {
            // Any other failure while updating the widgets is only logged, so validation carries
            // on even if one field's display breaks.
            logger.Error(Tongue.SettingsPanel_error_ProcessingErrorFailed, ex);
        }
    }

    void ShowGeneralError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.generalErrorBox, this.generalErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowPortError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.portErrorBox, this.portErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowAccessPointError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.accessPointErrorBox, this.accessPointErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowSecondaryError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.secondaryErrorBox, this.secondaryErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowPasswordError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.passwordErrorBox, this.passwordErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ReservedErrorSlot(string finalErrorText, string finalErrorTextShort, string name) {
    }

    void ShowInternetError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.internetErrorBox, this.internetErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowNoticeError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.noticeErrorBox, this.noticeErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowShareOverError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.shareOverErrorBox, this.shareOverErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowShareOverDisconnect(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.shareOverDisconnectErrorBox, this.shareOverDisconnectErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowWifiSecurityError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.wifiSecurityErrorBox, this.wifiSecurityErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowWifi5GNotice(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.wifi5GErrorBox, this.wifi5GErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowRepeaterError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.repeaterErrorBox, this.repeaterErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    void ShowRepeaterPauseNotice(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.repeaterPauseErrorBox, this.repeaterPauseErrorLabel, finalErrorText, finalErrorTextShort, name);
    }

    /// <summary>
    /// Besides the shared mode label and box, errorModeLabel shows the second argument. A blank
    /// second argument hides it, so a call with (null, null, null) clears all three widgets.
    /// </summary>
    void ShowModeError(string finalErrorText, string finalErrorTextShort, string name) {
        SetFieldError(this.modeErrorBox, this.modeErrorLabel, finalErrorText, finalErrorTextShort, name);
        if (string.IsNullOrWhiteSpace(finalErrorTextShort)) {
            this.errorModeLabel.Visible = false;
        } else {
            this.errorModeLabel.Visible = true;
            this.errorModeLabel.Text = finalErrorTextShort;
        }
    }

    void ReservedModeSlot(string finalErrorText, string finalErrorTextShort, string name) {
    }

    /// <summary>
    /// Runs the checks in this order: SSID, password, share-over, mode, 5G, internet, bridge,
    /// repeater. Each non-empty long text is appended with a trailing newline. The short output
    /// keeps the last non-blank short text, so a later check overrides an earlier one. Example: a
    /// short password and a mode failure give "passwordText\nmodeText\n", and the short text is the
    /// mode check's if it set one, else the password check's. Returns true only when no check
    /// raised hasError.
    /// </summary>
    bool ValidateSettings(out string finalErrorText, out string finalErrorTextShort) {
        var hasError = false;
        finalErrorText = string.Empty;
        finalErrorTextShort = string.Empty;

        string tempText = string.Empty;
        string tempTextShort = string.Empty;

        //SSID
        ValidateSsid(ref hasError, ref tempText, ref tempTextShort);
        // The scratch strings are reset before every check, so a check that reports nothing adds
        // nothing here.
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            // A check may fill the long text and leave the short one blank. In that case an
            // earlier short text is kept, not erased.
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Password
        tempText = string.Empty;
        tempTextShort = string.Empty;
        CheckPasswordState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Share Over
        tempText = string.Empty;
        tempTextShort = string.Empty;
        CheckShareOverState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Mode
        tempText = string.Empty;
        tempTextShort = string.Empty;
        CheckModeState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Wifi 5G
        tempText = string.Empty;
        tempTextShort = string.Empty;
        Check5GState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Internet
        tempText = string.Empty;
        tempTextShort = string.Empty;
        CheckInternetState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Bridge
        tempText = string.Empty;
        tempTextShort = string.Empty;
        ValidateBridge(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        //Repeater
        tempText = string.Empty;
        tempTextShort = string.Empty;
        CheckRepeaterState(ref hasError, ref tempText, ref tempTextShort);
        if (!tempText.Equals(string.Empty)) {
            finalErrorText = finalErrorText + tempText + "\n";
            if (!string.IsNullOrWhiteSpace(tempTextShort)) {
                finalErrorTextShort = tempTextShort;
            }
        }

        // Notices and warnings, such as no internet, 5G or a paused profile, show their widgets
        // but never set hasError, so they do not fail validation.
        return !hasError;
    }

    /// <summary>
    /// Checks the selected internet source when extender sharing or the SSID box is on, and is
    /// skipped entirely for repeater-only mode. Each failing branch sets error and returns early.
    /// The finally block still runs after those returns. It raises hasError or clears the internet
    /// error. It also clears the notice widget unless a no-internet or different-network warning
    /// was shown.
    /// </summary>
    void CheckInternetState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var error = false;
        var internetWarning = false;

        try {
            if (this.Mode_ExtenderSharing.Checked || this.SsidCheckBox.Checked) {
                // When the splash screen is blocking, this is reported first and nothing else
                // about the bridge is examined.
                if (SplashScreenIsBlocking) {
                    finalErrorText = string.Format(Tongue.SettingsPanel_Inet_Blocked, AppThemes.Current().NameShort);
                    ShowInternetError(string.Format(Tongue.SettingsPanel_Inet_Blocked_Title, AppThemes.Current().NameShort), finalErrorText, null);
                    error = true;
                    return;
                }

                // The check on SelectedItem and the check on the copied tempItem below give the
                // same message.
                if (this.BridgeComboBox.SelectedItem == null) {
                    finalErrorText = Tongue.SettingsPanel_Inet_None;
                    ShowInternetError(finalErrorText, null, null);
                    error = true;
                    return;
                }

                ImagedComboBoxItem tempItem = this.BridgeComboBox.SelectedItem;
                if (tempItem == null) {
                    finalErrorText = Tongue.SettingsPanel_Inet_None;
                    ShowInternetError(finalErrorText, null, null);
                    error = true;
                    return;
                }

                // String tags mark placeholder entries rather than real interfaces. "NoWifi" fails
                // only when the Wifi feature is unavailable. Both "NoWifi" and "DifferentNetWifi"
                // return early with the internet error cleared when no error was set.
                var tag = tempItem.Tag as string;
                if (tag != null) {
                    if (tag == "NoWifi") {
                        if (!FeatureServices.CheckFeatureAvailableBool(ActionRequest.Current(), LicenseManagement.FeaturesEnum.Wifi)) {
                            // The dialog appears only while the bridge combo has focus and until
                            // it has once returned true. Its return value is stored in
                            // _ignoreNoWifi, so later validations skip it. The upgrade message is
                            // still shown on every run.
                            if (!_ignoreNoWifi && BridgeComboBox.Focused) {
                                _ignoreNoWifi = AppShell.Instance().ShowErrorDialog("NoWifi", null);
                            }
                            finalErrorText = AppShell.UpgradeMessage();
                            ShowInternetError(finalErrorText, null, null);
                            error = true;
                        }

                        return;
                    }

                    if (tag == "DifferentNetWifi") return;
                }

                // Any tag that is neither one of the strings above nor an InterfaceData is treated
                // as having no internet source.
                InterfaceData tempInterface = tempItem.Tag as InterfaceData;
                if (tempInterface == null) {
                    finalErrorText = Tongue.SettingsPanel_Inet_None;
                    ShowInternetError(finalErrorText, null, null);
                    error = true;
                    return;
                }

                //Wifi Restricted Check
                if (tempInterface.ExtraData.rii != null && tempInterface.ExtraData.rii.Restricted) {
                    // A restricted Wifi interface fails only without the WifiRestricted feature.
                    // The dialog follows the same focus-and-ignore pattern as the NoWifi case,
                    // stored in _ignoreWifiDisconnected.
                    if (!FeatureServices.CheckFeatureAvailableBool(ActionRequest.Current(), LicenseManagement.FeaturesEnum.WifiRestricted)) {
                        if (!_ignoreWifiDisconnected && BridgeComboBox.Focused) {
                            _ignoreWifiDisconnected = AppShell.Instance().ShowErrorDialog("WifiRestrictedCondition", null);
                        }

                        finalErrorText = AppShell.UpgradeMessage();
                        ShowInternetError(finalErrorText, null, null);
                        error = true;
                        return;
                    }
                }

                //Driver Disabled
                if (!tempInterface.Bound) {
                    // An unbound interface fails here. The short output is built from
                    // StringDecryptor pieces around the site host and language. It is passed as
                    // the name, so the label becomes clickable with that string in its Tag. The
                    // label shows the short resource text, and the tooltip shows the formatted
                    // text naming the interface.
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082264);
                    finalErrorText = string.Format(Tongue.SettingsPanel_Error_DriverDisabled, tempInterface.Name, StringDecryptor.Decrypt(-671082286));
                    ShowInternetError(Tongue.SettingsPanel_Error_DriverDisabledShort, finalErrorText, finalErrorTextShort);
                    error = true;
                    return;
                }

                // The two branches set _earlyModeFound to opposite values. It is false only when
                // the interface has no internet and asks to be warned about that. Either branch
                // may set internetWarning, which keeps the finally block from hiding the notice.
                if (!tempInterface.hasInternet && tempInterface.WarnNoInternet) {
                    this._earlyModeFound = false;
                    var modifier = AppThemes.Current().URLModifier;
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082186) + (string.IsNullOrEmpty(modifier) ? string.Empty : StringDecryptor.Decrypt(-671072831) + modifier);
                    ShowNoticeError(Tongue.SettingsPanel_Inet_NoInternet, string.Format(Tongue.SettingsPanel_Inet_NoInternetOn, tempInterface.Name), finalErrorTextShort);
                    internetWarning = true;
                } else {
                    this._earlyModeFound = true;
                    // Even with internet, a source on a different network than the other listed
                    // interfaces gives a low-speed notice instead of an error.
                    if (SharingHelper.IsDifferentNetwork(tempInterface.Guid, AppShell.Instance().Status.interfaceList)) {
                        var modifier = AppThemes.Current().URLModifier;
                        finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082210) + (string.IsNullOrEmpty(modifier) ? string.Empty : StringDecryptor.Decrypt(-671072831) + modifier);
                        ShowNoticeError(Tongue.SettingsPanel_Inet_LowSpeed, Tongue.SettingsPanel_Inet_LowSpeedResults, finalErrorTextShort);
                        internetWarning = true;
                    }
                }

                // In extender sharing, picking the same adapter as both the internet source and
                // the share-over device is an error. CompareGuidStrings matches the two by GUID.
                if (Mode_ExtenderSharing.Checked && EthernetNetworks.SelectedItem != null) {
                    var ethernetInterface = EthernetNetworks.SelectedItem.Tag as InterfaceData;
                    if (ethernetInterface != null && Comparators.CompareGuidStrings(ethernetInterface.Guid, tempInterface.Guid)) {
                        finalErrorText = string.Format(Tongue.SettingsPanel_Inet_EtherShareover, SharingHelper.SplitCamelCase(SharingType.PPPOE));
                        ShowInternetError(Tongue.SettingsPanel_Inet_EtherShareOverShort, finalErrorText, null);
                        error = true;
                    }
                }
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_Inet_error;
            ShowInternetError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            // Only an error raises the shared flag. A run without an error clears this field, so a
            // problem fixed since the last run disappears.
            if (error) {
                hasError = true;
            } else {
                ShowInternetError(null, null, null);
            }

            if (!internetWarning) {
                ShowNoticeError(null, null, null);
            }
        }
    }

    /// <summary>
    /// Checks the saved-profile selection, only in repeater mode. The early return still passes
    /// through the finally block, which clears both repeater widgets. Having no profiles at all, no
    /// selection, or a non-profile tag is an error. A paused profile is only a notice and leaves
    /// hasError unchanged.
    /// </summary>
    void CheckRepeaterState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var error = false;
        var pauseNotice = false;

        try {
            if (!Mode_Repeater.Checked) return;

            // An empty list is tested before the selection, so the user is told that no profiles
            // exist rather than that none is selected.
            if (ProfileComboBox.Items.Count == 0) {
                finalErrorText = string.Format(Tongue.SettingsPanel_Repeater_WPA, AppThemes.Current().NameShort);
                ShowRepeaterError(Tongue.SettingsPanel_Repeater_NoneFound, finalErrorText, null);
                error = true;
            } else if (this.ProfileComboBox.SelectedItem == null) {
                finalErrorText = Tongue.SettingsPanel_Repeater_NoneSelected;
                ShowRepeaterError(finalErrorText, null, null);
                error = true;
            } else {
                ImagedComboBoxItem tempItem = this.ProfileComboBox.SelectedItem;
                if (tempItem == null) {
                    finalErrorText = Tongue.SettingsPanel_Repeater_NoneSelected;
                    ShowRepeaterError(finalErrorText, null, null);
                    error = true;
                } else {
                    WindowsSavedProfilesClonableProfile profile = tempItem.Tag as WindowsSavedProfilesClonableProfile;
                    if (profile == null) {
                        finalErrorText = Tongue.SettingsPanel_Repeater_NoneSelected;
                        ShowRepeaterError(finalErrorText, null, null);
                        error = true;
                    } else {
                        // A paused profile sets pauseNotice so that the finally block keeps this
                        // notice visible.
                        if (profile.Status == WindowsSavedProfilesProfileConnectionStatus.Paused) {
                            ShowRepeaterPauseNotice(Tongue.SettingsPanel_Repeater_PauseSHort, Tongue.SettingsPanel_Repeater_Pause, null);
                            pauseNotice = true;
                        }
                    }
                }
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_Repeater_Error;
            ShowRepeaterError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            if (error) {
                hasError = true;
            } else {
                ShowRepeaterError(null, null, null);
            }

            if (!pauseNotice) ShowRepeaterPauseNotice(null, null, null);
        }
    }

    /// <summary>
    /// Checks that the chosen mode is licensed and that some interface supports it. The branches
    /// are tested in order extender sharing, SSID box, repeater. If more than one is checked, only
    /// the first is examined. When none is checked, that alone is an error. Each failure returns
    /// early, and the finally block then updates ModeSave.
    /// </summary>
    void CheckModeState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var error = false;

        try {
            // Extender sharing first needs the WiredRouter feature, then at least one interface
            // that lists PPPOE among its supported modes.
            if (Mode_ExtenderSharing.Checked) {
                if (!FeatureServices.CheckFeatureAvailableBool(ActionRequest.Current(), LicenseManagement.FeaturesEnum.WiredRouter)) {
                    finalErrorText = Tongue.SettingsPanel_Mode_Ether_PROMAX + AppShell.UpgradeMessage();
                    ShowModeError(AppShell.UpgradeMessage(), finalErrorText, StringDecryptor.Decrypt(-671082070));
                    error = true;
                    return;
                }

                if (HasSharingMode(SharingType.PPPOE) == false) {
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082101);
                    finalErrorText = Tongue.SettingsPanel_Mode_Ether_Port;
                    ShowModeError(StringDecryptor.Decrypt(-671081986), finalErrorText, finalErrorTextShort);
                    error = true;
                    return;
                }
            } else if (SsidCheckBox.Checked) {
                // Access-point mode needs at least one Wifi interface and then an interface that
                // supports SoftAP. A missing SoftAP mode is also logged per interface through
                // LogSharingModes.
                if (HasInterfaceOfType(Ixledor.NAT.Interfaces.InterfaceType.Wifi) == false) {
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082009);
                    finalErrorText = Tongue.SettingsPanel_Mode_AP_Port;
                    ShowModeError(Tongue.SettingsPanel_Mode_Repeater_Port, finalErrorText, finalErrorTextShort);
                    error = true;
                    return;
                }

                if (HasSharingMode(SharingType.SoftAP) == false) {
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082037);
                    finalErrorText = Tongue.SettingsPanel_Mode_AP_Unsupported;
                    ShowModeError(Tongue.SettingsPanel_Mode_AP_UnsupportedShort, finalErrorText, finalErrorTextShort);
                    error = true;
                    logger.Warn(Tongue.SettingsPanel_Mode_Error_AP_Unsupported);
                    LogSharingModes(SharingType.SoftAP);
                    return;
                }
            } else if (Mode_Repeater.Checked) {
                // Repeater mode checks the Repeater feature, then a Wifi interface, then
                // WifiToWifi_Hostapd support, in that order, reusing the access-point messages for
                // the last two.
                if (!FeatureServices.CheckFeatureAvailableBool(ActionRequest.Current(), LicenseManagement.FeaturesEnum.Repeater)) {
                    finalErrorText = Tongue.SettingsPanel_Mode_Repeat_MAX + AppShell.MaxUpgradeMessage();
                    ShowModeError(AppShell.MaxUpgradeMessage(), finalErrorText, StringDecryptor.Decrypt(-671082070));
                    error = true;
                    return;
                }

                if (HasInterfaceOfType(Ixledor.NAT.Interfaces.InterfaceType.Wifi) == false) {
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082009);
                    finalErrorText = Tongue.SettingsPanel_Mode_AP_Port;
                    ShowModeError(Tongue.SettingsPanel_Mode_Repeater_Port, finalErrorText, finalErrorTextShort);
                    error = true;
                    logger.Warn(Tongue.SettingsPanel_Mode_Error_AP_Unsupported2);
                    return;
                }

                if (HasSharingMode(SharingType.WifiToWifi_Hostapd) == false) {
                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082037);
                    finalErrorText = Tongue.SettingsPanel_Mode_AP_Unsupported;
                    ShowModeError(Tongue.SettingsPanel_Mode_AP_UnsupportedShort, finalErrorText, finalErrorTextShort);
                    error = true;
                    logger.Warn(Tongue.SettingsPanel_Mode_Error_AP_Unsupported2);
                    LogSharingModes(SharingType.WifiToWifi_Hostapd);
                    return;
                }
            } else {
                finalErrorText = Tongue.SettingsPanel_Mode_Error_AP_Unsupported3;
                ShowModeError(finalErrorText, null, null);
                error = true;
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_Mode_error;
            ShowModeError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            if (error) {
                hasError = true;
            } else {
                this.ShowModeError(null, null, null);
            }

            // ModeSave stays enabled when there is no error, or when the service is down even with
            // an error. Example: a licence failure with the service down still enables it, while
            // the same failure with the service up disables it.
            this.ModeSave.Enabled = AppShell.Instance().GetServiceState() == AppShell.ServiceState.ServiceDown || !error;
            ReservedModeSlot(null, null, null);
        }
    }

    /// <summary>
    /// Shows the 5G notice in access-point mode, that is with the SSID box checked and extender
    /// sharing off, when SoftAP is supported and ChooseWifiBand returns true. The notice never
    /// fails validation. An exception is reported in the Wifi security field, and that field is
    /// cleared on every run without one.
    /// </summary>
    void Check5GState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var notice = false;
        var error = false;

        try {
            // The && chain short-circuits, so ChooseWifiBand runs only after HasSharingMode
            // returned true. That return requires a non-null interfaceList, which ChooseWifiBand
            // reads without checking.
            if (!Mode_ExtenderSharing.Checked && SsidCheckBox.Checked && HasSharingMode(SharingType.SoftAP) && ChooseWifiBand()) {
                var modifier = AppThemes.Current().URLModifier;
                finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082848) + (string.IsNullOrEmpty(modifier) ? string.Empty : StringDecryptor.Decrypt(-671072831) + modifier);
                ShowWifi5GNotice(Tongue.SettingsPanel_Wifi_5GShort, Tongue.SettingsPanel_Wifi_5G, finalErrorTextShort);
                notice = true;
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_Mode_error;
            ShowWifiSecurityError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            if (error) {
                hasError = true;
            } else {
                ShowWifiSecurityError(null, null, null);
            }

            if (!notice) {
                ShowWifi5GNotice(null, null, null);
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any interface has the given type. A null list is logged and treated
    /// as no match.
    /// </summary>
    bool HasInterfaceOfType(Ixledor.NAT.Interfaces.InterfaceType type) {
        if (interfaceList == null) {
            logger.Warn(Tongue.Error_InterfaceListEmpty);
        } else {
            foreach (InterfaceData id in interfaceList) {
                if (id.Type == type) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Like HasInterfaceOfType, but the matching interface must also be Bound. An unbound match
    /// keeps the search going.
    /// </summary>
    bool HasBoundInterfaceOfType(Ixledor.NAT.Interfaces.InterfaceType type) {
        if (interfaceList == null) {
            logger.Warn(Tongue.Error_InterfaceListEmpty2);
        } else {
            foreach (InterfaceData id in interfaceList) {
                if (id.Type == type) {
                    if (id.Bound) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Decides the boolean from Wifi channel numbers, with 30 as the threshold. A VirtualWifi
    /// interface with a positive channel decides directly: below 30 gives false, 30 or more gives
    /// true. The last such interface wins. Without one, the result is the inverse of have5G.
    /// Example: no virtual interface and one Wifi on channel 6 sets have5G, so the result is false.
    /// Wifi interfaces with no channel info leave have5G unchanged.
    /// </summary>
    bool ChooseWifiBand() {
        var have5G = false;
        bool? supports5G = null;
        foreach (InterfaceData id in interfaceList) {
            // A channel of 0 or less on the virtual interface leaves supports5G null, so the
            // physical Wifi interfaces decide instead.
            if (id.Type == Ixledor.NAT.Interfaces.InterfaceType.VirtualWifi) {
                if (id.ExtraData.wii != null) {
                    if (id.ExtraData.wii.Channel > 0) {
                        if (id.ExtraData.wii.Channel < 30) {
                            supports5G = false;
                        } else {
                            supports5G = true;
                        }
                    }
                }
            } else if (id.Type == Ixledor.NAT.Interfaces.InterfaceType.Wifi) {
                if (id.ExtraData.wii != null) {
                    if (id.ExtraData.wii.Channel < 30) {
                        have5G = true;
                    }
                }
            }
        }

        if (supports5G.HasValue) {
            return supports5G.Value;
        }

        // Reached only when no VirtualWifi interface reported a positive channel.
        return !have5G;
    }

    /// <summary>
    /// True when any interface lists the given SharingType among its SupportedModes. A null list is
    /// logged and treated as unsupported.
    /// </summary>
    bool HasSharingMode(SharingType type) {
        if (interfaceList == null) {
            logger.Warn(Tongue.Error_InterfaceListEmpty3);
        } else {
            foreach (InterfaceData id in interfaceList) {
                foreach (SharingMode mode in id.SupportedModes) {
                    if (mode.mode == type) return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Writes one debug line per interface saying whether it supports the given type, to explain a
    /// failed HasSharingMode check in the log.
    /// </summary>
    void LogSharingModes(SharingType type) {
        if (interfaceList == null) {
            logger.Warn(Tongue.Error_InterfaceListEmpty4);
            return;
        }

        foreach (InterfaceData id in interfaceList) {
            var found = false;

            foreach (SharingMode mode in id.SupportedModes) {
                if (mode.mode == type) found = true;
            }

            if (found) {
                logger.Debug("Device" + id.Name + " supports " + type);
            } else {
                logger.Debug("Device" + id.Name + " doesn't support " + type);
            }
        }
    }

    /// <summary>
    /// Checks the share-over adapter in extender-sharing mode only, and only while the
    /// EthernetNetworks combo is enabled. A missing selection, a non-interface tag, or an unbound
    /// adapter is an error. An adapter that already has internet gets a disconnect notice, which
    /// does not fail validation.
    /// </summary>
    void CheckShareOverState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var disconnectNotice = false;
        var error = false;

        try {
            if (!Mode_ExtenderSharing.Checked) return;

            if (EthernetNetworks.Enabled) {
                if (EthernetNetworks.SelectedItem == null) {
                    finalErrorText = Tongue.SettingsPanel_ShareOver_NoDevice;
                    ShowShareOverError(Tongue.SettingsPanel_ShareOver_NoDevice, finalErrorText, null);
                    error = true;
                } else {
                    ImagedComboBoxItem tempItem = this.EthernetNetworks.SelectedItem;
                    if (tempItem == null) {
                        finalErrorText = Tongue.SettingsPanel_ShareOver_NoDevice;
                        ShowShareOverError(Tongue.SettingsPanel_ShareOver_NoDeviceSHort, finalErrorText, null);
                        error = true;
                    } else {
                        InterfaceData tempInterface = tempItem.Tag as InterfaceData;
                        if (tempInterface == null) {
                            finalErrorText = Tongue.SettingsPanel_ShareOver_NoDevice;
                            ShowShareOverError(Tongue.SettingsPanel_ShareOver_NoDeviceSHort, finalErrorText, null);
                            error = true;
                        } else {
                            //Driver Disabled
                            if (!tempInterface.Bound) {
                                // Same driver-disabled report as in the internet check, shown in
                                // the share-over field with a clickable label built from the same
                                // pieces.
                                finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082264);
                                finalErrorText = string.Format(Tongue.SettingsPanel_Error_DriverDisabled, tempInterface.Name, StringDecryptor.Decrypt(-671082286));
                                ShowShareOverError(Tongue.SettingsPanel_Error_DriverDisabledShort, finalErrorText, finalErrorTextShort);
                                error = true;
                            } else {
                                // The Mode_ExtenderSharing test is always true here because of the
                                // early return above. The notice therefore depends only on
                                // hasInternet.
                                if (tempInterface.hasInternet && Mode_ExtenderSharing.Checked) {
                                    var modifier = AppThemes.Current().URLModifier;
                                    finalErrorTextShort = StringDecryptor.Decrypt(-671061371) + AppContext.Current().SiteHost + StringDecryptor.Decrypt(-671057808) + AppContext.Current().SiteLanguage + StringDecryptor.Decrypt(-671082557) + (string.IsNullOrEmpty(modifier) ? string.Empty : StringDecryptor.Decrypt(-671072831) + modifier);
                                    ShowShareOverDisconnect(string.Format(Tongue.SettingsPanel_ShareOver_Disconnect, SharingHelper.SplitCamelCase(SharingType.PPPOE, true)), null, finalErrorTextShort);
                                    disconnectNotice = true;
                                }
                            }
                        }
                    }
                }
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_ShareOver_Error;
            ShowShareOverError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            if (error) {
                hasError = true;
            } else {
                ShowShareOverError(null, null, null);
            }

            if (!disconnectNotice) ShowShareOverDisconnect(null, null, null);
        }
    }

    /// <summary>
    /// Validates the password only when the SSID box is checked. Empty input and input under 8
    /// characters are errors. Input over 63 characters is cut to 63 and written back into the text
    /// box. Any character outside codes 32 to 126 fails, and only the first such character is
    /// reported. Example: a 70-character input becomes its first 63 characters before the character
    /// scan.
    /// </summary>
    void CheckPasswordState(ref bool hasError, ref string finalErrorText, ref string finalErrorTextShort) {
        var error = false;

        try {
            var text = this.Credentials_Password.Text;
            if (SsidCheckBox.Checked) {
                if (text.Length == 0) {
                    finalErrorText = Tongue.SettingsPanel_Pass_Missing;
                    ShowPasswordError(Tongue.SettingsPanel_Pass_MissingShort, finalErrorText, null);
                    error = true;
                } else if (text.Length < 8) {
                    finalErrorText = Tongue.SettingsPanel_Pass_Short;
                    ShowPasswordError(Tongue.SettingsPanel_Pass_ShortShort, finalErrorText, null);
                    error = true;
                } else {
                    if (text.Length > 63) {
                        text = text.Substring(0, 63);
                        this.Credentials_Password.Text = text;
                    }
                    // The scan runs on the possibly truncated text, so characters beyond position
                    // 63 are dropped and never reported.
                    foreach (char tempchar in text.ToCharArray()) {
                        if (tempchar < Convert.ToChar(32) || tempchar > Convert.ToChar(126)) {
                            finalErrorText = string.Format(Tongue.SettingsPanel_Pass_InvalidChar, tempchar.ToString());
                            ShowPasswordError(string.Format(Tongue.SettingsPanel_InvalidCharShort, tempchar.ToString()), finalErrorText, null);
                            error = true;
                            break;
                        }
                    }
                }
            }
        } catch (Exception ex) {
            logger.Error(Tongue.Error_Unknown, ex);
            finalErrorText = Tongue.SettingsPanel_Pass_Error;
            ShowPasswordError(Tongue.SettingsPanel_Unknown, finalErrorText, null);
            error = true;
        } finally {
            if (error) {
                hasError = true;
            } else {
                ShowPasswordError(null, null, null);
            }

            ReservedErrorSlot(null, null, null);
        }
    }

    /// <summary>
    /// Turns four random bytes into an unsigned int and returns it modulo maxValue, giving 0 to
    /// maxValue - 1. Example: bytes read as 42 with maxValue 16 give 10. A maxValue of 0 throws
    /// DivideByZeroException.
    /// </summary>
    static int NextSecureIndex(int maxValue) {
        var bytes = new byte[4];
        secureRandom.GetBytes(bytes);
        return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
    }

    /// <summary>
    /// Builds a string of length characters, each taken from SettingsPanel_Errors_Chars at a random
    /// index from 0 to 15. That resource string must therefore hold at least 16 characters. A
    /// length of 0 returns an empty string.
    /// </summary>
    public static String GenerateRandomHex(Int32 length) {
        StringBuilder Builder = new StringBuilder(length);

        for (var i = 0; i < length; i++) {
            Builder.Append(
                Tongue.SettingsPanel_Errors_Chars[
                    NextSecureIndex(16)]);
        }

        return Builder.ToString();
    }

    /// <summary>
    /// Builds positions 0 to length - 2 by alternating between two resource alphabets: even
    /// positions from Chars3 (index below 20), odd positions from Chars2 (index below 6). One final
    /// character comes from Chars4 (index below 10). Example: length 8 gives four Chars3 characters
    /// at positions 0, 2, 4 and 6, three Chars2 characters at 1, 3 and 5, and a Chars4 character
    /// last. Lengths 0 and 1 both return one character.
    /// </summary>
    public static String GenerateReadableKey(Int32 length) {
        StringBuilder Builder = new StringBuilder(length);

        for (var i = 0; i < length - 1; i++) {
            if (i % 2 == 0) {
                Builder.Append(
                    Tongue.SettingsPanel_Errors_Chars3[
                        NextSecureIndex(20)]);
            } else {
                Builder.Append(
                    Tongue.SettingsPanel_Errors_Chars2[
                        NextSecureIndex(6)]);
            }
        }

        Builder.Append(Tongue.SettingsPanel_Errors_Chars4[
            NextSecureIndex(10)]);

        return Builder.ToString();
    }

    /// <summary>
    /// Replaces the password with a new 8-character readable key, only while the SSID box is
    /// checked. Eight is exactly the shortest length CheckPasswordState accepts.
    /// </summary>
    public void RefreshPasswordText() {
        if (SsidCheckBox.Checked) {
            this.Credentials_Password.Text = GenerateReadableKey(8);
        }
    }
}
