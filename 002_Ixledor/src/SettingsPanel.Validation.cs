/*
 * Checks the settings panel's inputs and shows a short message, tooltip and error box beside each
 * affected field. ValidateSettings runs the field validators in a fixed order, passing them one
 * shared failure flag by ref, and joins their non-empty detail texts with CRLF. Each validator
 * records in locals whether it showed an error or a hint. Its finally block then either raises the
 * shared flag or clears that field's error, and clears the hint if none was shown, so every run
 * removes stale messages. The auto, manual and disabled checkboxes pick which checks apply, and
 * product catalog filters gate some modes. Random name generators and 32-byte SSID truncation sit
 * alongside.
 */
using Ixledor.Branding;
using Ixledor.Library;
using Ixledor.LibTongue.Properties;
using static Ixledor.NAT.Interfaces;
using Ixledor.ServiceComms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;

internal sealed partial class SettingsPanel : UserControl {
  /// <summary>
  /// Updates the labels for this specific form with new data
  /// </summary>
  private void ApplyFieldErrorState(ErrorBox errorPkg, Label errorLabel, string msg, string detailMsg, string link) {
    // Everything runs inside a try, so a control failure is only logged and validation goes on. A
    // null or empty msg hides and disables both controls; the validators use this to clear a
    // field.
    try {
      if (string.IsNullOrEmpty(msg)) {
        errorLabel.Visible = false;
        errorPkg.Visible = false;
        errorPkg.Enabled = false;
      } else {
        // The label always shows the short msg. The tooltip and error box show detailMsg when it
        // is present and fall back to msg otherwise. Example: msg "Missing", detailMsg null gives
        // "Missing" in all three places.
        errorLabel.Visible = true;
        errorPkg.Visible = true;
        errorPkg.Enabled = true;
        errorLabel.Text = msg;
        if (string.IsNullOrEmpty(detailMsg)) {
          try {
            // A tooltip failure is caught on its own, so the error box below is still updated.
            toolTip.SetToolTip(errorLabel, msg);
          } catch (Exception ex) {
            log.Error("Settings|ShowLine", ex);
          }

          errorPkg.SetError(msg, link);
        } else {
          try {
            toolTip.SetToolTip(errorLabel, detailMsg);
          } catch (Exception ex) {
            log.Error("Settings|ShowLine", ex);
          }

          errorPkg.SetError(detailMsg, link);
        }

        // A blank or whitespace link clears Tag and restores the default cursor, so a link from an
        // earlier message does not stay on the label.
        if (string.IsNullOrWhiteSpace(link)) {
          errorLabel.Tag = null;
          errorLabel.Cursor = Cursors.Default;
        } else {
          errorLabel.Tag = link;
          errorLabel.Cursor = Cursors.Hand;
        }
      }
    } catch (Exception ex) {
      log.Error("Settings|Birth", ex);
    }
  }

  /// <summary>
  /// Each wrapper binds one fixed error box and label pair to the shared routine. To move a message
  /// to another field, change the pair here rather than at the callers.
  /// </summary>
  private void ShowNetworkError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(bridgeErrorBox, bridgeLabel, msg, detailMsg, link);
  }

  private void ShowAdapterError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(repeatNetErrorBox, repeatNetLabel, msg, detailMsg, link);
  }

  private void ShowSsidError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(shareErrorBox, shareLabel, msg, detailMsg, link);
  }

  private void ShowSsidHint(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(ssidErrorBox, ssidLabel, msg, detailMsg, link);
  }

  private void ShowPasswordError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(passwordErrorBox, passwordLabel, msg, detailMsg, link);
  }

  private void ClearPasswordHint(string msg, string detailMsg, string link) {
  }

  private void ShowInternetError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(internetErrorBox, internetLabel, msg, detailMsg, link);
  }

  private void ShowInternetNotice(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(interfaceErrorBox, interfaceLabel, msg, detailMsg, link);
  }

  private void ShowShareOverError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(wifiErrorBox, wifiLabel, msg, detailMsg, link);
  }

  private void ShowShareOverHint(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(repeaterErrorBox, repeaterLabel, msg, detailMsg, link);
  }

  private void ShowFiveGhzError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(hotspotErrorBox, hotspotLabel, msg, detailMsg, link);
  }

  private void ShowFiveGhzHint(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(accessErrorBox, accessLabel, msg, detailMsg, link);
  }

  private void ShowRepeaterError(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(accessModeErrorBox, accessModeLabel, msg, detailMsg, link);
  }

  private void ShowRepeaterHint(string msg, string detailMsg, string link) {
    ApplyFieldErrorState(repeaterProfileErrorBox, repeaterProfileLabel, msg, detailMsg, link);
  }

  private void ShowModeError(string msg, string detailMsg, string link) {
    // On top of the usual pair, the mode error also puts detailMsg into growLabel. Clearing with a
    // null detailMsg hides it.
    ApplyFieldErrorState(errorBox, wiredLabel, msg, detailMsg, link);

    if (string.IsNullOrWhiteSpace(detailMsg)) {
      growLabel.Visible = false;
    } else {
      growLabel.Visible = true;
      growLabel.Text = detailMsg;
    }
  }

  private void ClearModeHint(string msg, string detailMsg, string link) {
  }

  /// <summary>
  /// Determines if issues (or no) are present with inputted values.
  /// </summary>
  /// <param name="detailMsg">Outputs a message describing the problem (if any)</param>
  /// <returns>true when no issues are present</returns>
  private bool ValidateSettings(out string detailMsg) {
    // isError goes to every validator by ref, and each validator shown here only sets it to true.
    // So a single failing check makes the result false.
    bool isError = false;
    detailMsg = string.Empty;
    string msg = string.Empty;

    ValidateSsid(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    // msg is passed by ref and is only assigned on a failure. Without this reset, the previous
    // validator's text would be appended a second time.
    msg = string.Empty;
    ValidatePassword(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateShareOver(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateMode(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateFiveGhz(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateInternet(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateBridge(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    msg = string.Empty;
    ValidateRepeater(ref isError, ref msg);
    if (!msg.Equals(string.Empty)) {
      detailMsg = detailMsg + msg + "\r\n";
    }

    // Example: an empty SSID and a 5-character password give detailMsg = SSID text + "\r\n" +
    // password text + "\r\n" and a result of false.
    return (!isError);
  }

  /// <summary>
  /// Checks for settings exceptions that block remote clients from properly being shared with
  /// </summary>
  /// <param name="hasIssue">Set to true if a problem is found, otherwise it is unchanged</param>
  /// <param name="errorDetailTooltip">Text to show on mouse-over</param>
  private void ValidateInternet(ref bool hasIssue, ref string errorDetailTooltip) {
    // doCheck records that an informational notice was shown and foundProblem that an error was
    // shown. The finally block reads both to decide what to clear.
    bool doCheck = false;
    bool foundProblem = false;

    try {
      // When neither auto nor manual is checked, nothing is tested and the finally block clears
      // both the error and the notice.
      if (autoCheckBox.Checked || ManualCheckBox.Checked) {
        // This check comes first and returns early, so no interface checks run while it applies.
        // The theme's short name is formatted into both the title and the detail.
        if (NdisFilterRequired) {
          errorDetailTooltip = string.Format(Resources.SettingsPanel_Inet_Blocked, ThemeProvider.GetTheme().NameShort);
          ShowInternetError(string.Format(Resources.SettingsPanel_Inet_Blocked_Title, ThemeProvider.GetTheme().NameShort), errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        if (internetComboBox.SelectedItem == null) {
          errorDetailTooltip = Resources.SettingsPanel_Inet_None;
          ShowInternetError(errorDetailTooltip, null, null);
          foundProblem = true;
          return;
        }

        ImagedComboBoxItem selectedItem = internetComboBox.SelectedItem;
        if(selectedItem == null) {
          errorDetailTooltip = Resources.SettingsPanel_Inet_None;
          ShowInternetError(errorDetailTooltip, null, null);
          foundProblem = true;
          return;
        }

        // The selected item's Tag is either a string marker or an InterfaceData. String markers
        // are handled first, and every string case that matches returns before the InterfaceData
        // cast.
        string selTag = selectedItem.Tag as string;

        if(selTag != null) {
          // This entry is allowed only when the catalog's first Order 2 filter passes. If no Order
          // 2 entry exists, allowed stays false. This branch returns whether or not it is allowed,
          // so none of the interface checks apply to it.
          if(selTag == "SettingsPanel_Inet_OtherCap") {
            ProductBase catalog = ProductCatalog.LoadFromResource();
            bool allowed = false;
            foreach (PrioritizedFilter entry in catalog.Products) {
              if (entry.Order == 2) {
                allowed = entry.Filter(catalog);
                break;
              }
            }

            if (!allowed) {
              // The warning dialog appears only while the combo has focus. ShowUserWarning's
              // result is stored back into suppressEvents, which then decides whether later runs
              // show it again.
              if(!suppressEvents && internetComboBox.Focused) {
                suppressEvents = MainForm.GetInstance().ShowUserWarning("SettingsPanel_Inet_OtherCap", null);
              }

              errorDetailTooltip = MainForm.GetProFeatureMessage();
              ShowInternetError(errorDetailTooltip, null, null);
              foundProblem = true;
            }

            return;
          }

          // The passthrough marker ends validation with no error and no notice.
          if("capPassthrough".Equals(selTag)) {
            return;
          }
        }

        // Any other Tag, including an unmatched string, casts to null here and is reported as no
        // interface selected.
        InterfaceData nicData = selectedItem.Tag as InterfaceData;

        if (nicData == null) {
          errorDetailTooltip = Resources.SettingsPanel_Inet_None;
          ShowInternetError(errorDetailTooltip, null, null);
          foundProblem = true;
          return;
        }

        // A restricted interface needs the Order 3 catalog filter. uiReady plays the same one-time
        // warning role that suppressEvents plays above.
        if (nicData.ExtraData.rii != null && nicData.ExtraData.rii.Restricted) {
          ProductBase catalog = ProductCatalog.LoadFromResource();
          bool allowed = false;
          foreach (PrioritizedFilter entry in catalog.Products) {
            if (entry.Order == 3) {
              allowed = entry.Filter(catalog);
              break;
            }
          }

          if (!allowed) {
            if(!uiReady && internetComboBox.Focused) {
              uiReady = MainForm.GetInstance().ShowUserWarning("SettingsPanel_Inet_Limited", null);
            }

            errorDetailTooltip = MainForm.GetProFeatureMessage();
            ShowInternetError(errorDetailTooltip, null, null);
            foundProblem = true;
            return;
          }
        }

        // Having no internet is a notice in the interface label, not an error, so foundProblem
        // stays false. The isActive field records whether the chosen interface reports internet
        // when a warning applies. The speed test runs only on the else path.
        if (!nicData.hasInternet && nicData.WarnNoInternet) {
          isActive = false;
          string offer = ((IxledorTheme.Theme)ThemeProvider.GetTheme()).URLModifier;
          // The link joins looked-up fragments with the app's host name and path prefix. It then
          // adds "&" plus the theme's URL modifier when that modifier is non-empty; for example, a
          // modifier "x=1" adds "&x=1".
          string link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249657105) + (string.IsNullOrEmpty(offer) ? string.Empty : "&" + offer);
          ShowInternetNotice(Resources.SettingsPanel_Inet_NoInternet, string.Format(Resources.SettingsPanel_Inet_NoInternetOn, nicData.Name), link);
          doCheck = true;
        } else {
          isActive = true;
          if(InterfaceHelper.IsSpeedTooLow(nicData.Guid, MainForm.GetInstance().ClientState.interfaceList)) {
            string offer = ((IxledorTheme.Theme)ThemeProvider.GetTheme()).URLModifier;
            string link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249657065) + (string.IsNullOrEmpty(offer) ? string.Empty : "&" + offer);
            ShowInternetNotice(
                Resources.SettingsPanel_Inet_LowSpeed,
                Resources.SettingsPanel_Inet_LowSpeedResults,
                link);
            doCheck = true;
          }
        }

        // In auto mode, choosing the same interface, by GUID, for internet and for share-over is
        // an error. It can appear together with the notice above.
        if (autoCheckBox.Checked && shareOverComboBox.SelectedItem != null) {
          InterfaceData shareInt = ((shareOverComboBox.SelectedItem).Tag as InterfaceData);
          if (shareInt != null && Comparators.CompareGuidStrings(shareInt.Guid, nicData.Guid)) {
            errorDetailTooltip = string.Format(Resources.SettingsPanel_Inet_EtherShareover, InterfaceHelper.GetSharingTypeName(SharingType.ConfigETH5));
            ShowInternetError(Resources.SettingsPanel_Inet_EtherShareOverShort, errorDetailTooltip, null);
            foundProblem = true;
          }
        }
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|User Global Issue Check", ex);
      errorDetailTooltip = Resources.SettingsPanel_Inet_error;
      ShowInternetError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      // finally runs on every return, including the exception path. It only ever raises hasIssue,
      // never lowers it, and it resets whichever displays this run did not set.
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowInternetError(null, null, null);
      }

      if (!doCheck) {
        ShowInternetNotice(null, null, null);
      }
    }
  }

  /// <summary>
  /// Validates the repeater profile chosen by the user
  /// </summary>
  private void ValidateRepeater(ref bool hasIssue, ref string errorDetailTooltip) {
    // found marks the connected-profile hint and problem marks an error. The check applies only
    // while disabledCheckBox is checked, the mode that ValidateMode also tests for repeater
    // support.
    bool found = false;
    bool problem = false;

    try {
      if (!disabledCheckBox.Checked) {
        return;
      }

      // An empty list gets its own message, formatted with the theme's short name. This is kept
      // separate from a list that has entries but no selection.
      if (repeaterComboBox.Items.Count == 0) {
        errorDetailTooltip = string.Format(Resources.SettingsPanel_Repeater_WPA, ThemeProvider.GetTheme().NameShort);
        ShowRepeaterError(Resources.SettingsPanel_Repeater_NoneFound, errorDetailTooltip, null);
        problem = true;
        return;
      }

      if (repeaterComboBox.SelectedItem == null) {
        errorDetailTooltip = Resources.SettingsPanel_Repeater_NoneSelected;
        ShowRepeaterError(errorDetailTooltip, null, null);
        problem = true;
        return;
      }

      ImagedComboBoxItem selectedItem = repeaterComboBox.SelectedItem;
      if (selectedItem == null) {
        errorDetailTooltip = Resources.SettingsPanel_Repeater_NoneSelected;
        ShowRepeaterError(errorDetailTooltip, null, null);
        problem = true;
        return;
      }

      // Only a saved-profile Tag is accepted; any other Tag counts as nothing selected.
      WindowsSavedProfilesClonableProfile pro = selectedItem.Tag as WindowsSavedProfilesClonableProfile;
      if (pro == null) {
        errorDetailTooltip = Resources.SettingsPanel_Repeater_NoneSelected;
        ShowRepeaterError(errorDetailTooltip, null, null);
        problem = true;
        return;
      }

      // An already connected profile shows only a hint. It does not set problem, so it does not
      // block the settings.
      if (pro.Status == WindowsSavedProfilesProfileConnectionStatus.Connected) {
        ShowRepeaterHint(Resources.SettingsPanel_Repeater_PauseSHort, Resources.SettingsPanel_Repeater_Pause, null);
        found = true;
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|Repeater Issue Detection", ex);
      errorDetailTooltip = Resources.SettingsPanel_Repeater_Error;
      ShowRepeaterError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      problem = true;
      return;
    } finally {
      if (problem) {
        hasIssue = true;
      } else {
        ShowRepeaterError(null, null, null);
      }

      if (!found) {
        ShowRepeaterHint(null, null, null);
      }
    }
  }

  /// <summary>
  /// Validates a chosen method of sharing
  /// </summary>
  private void ValidateMode(ref bool hasIssue, ref string errorDetailTooltip) {
    // The checkboxes are tested in the order auto, manual, disabled, and the first checked one
    // decides. If none is checked, the else branch reports an error.
    bool doCheck = false;
    bool foundProblem = false;

    string link;
    try {
      // Auto mode needs the catalog's Order 9 filter and at least one interface that supports
      // ConfigETH5.
      if (autoCheckBox.Checked) {
        ProductBase catalog = ProductCatalog.LoadFromResource();
        bool allowed = false;
        foreach (PrioritizedFilter entry in catalog.Products) {
          if (entry.Order == 9) {
            allowed = entry.Filter(catalog);
            break;
          }
        }

        if (!allowed) {
          errorDetailTooltip = Resources.SettingsPanel_Mode_Ether_PROMAX + MainForm.GetProFeatureMessage();
          ShowModeError(MainForm.GetProFeatureMessage(), errorDetailTooltip, StringLookup.Get(1249656981));
          foundProblem = true;
          return;
        }

        // HasSharingMode scans the supported modes of every interface, so a single capable adapter
        // is enough.
        if (!HasSharingMode(SharingType.ConfigETH5)) {
          link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249656948);
          errorDetailTooltip = Resources.SettingsPanel_Mode_Ether_Port;
          ShowModeError(StringLookup.Get(1249656905), errorDetailTooltip, link);
          foundProblem = true;
          return;
        }
      } else if (ManualCheckBox.Checked) {
        if (!HasInterfaceOfType(InterfaceType.WifiSharing)) {
          link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249656864);
          errorDetailTooltip = Resources.SettingsPanel_Mode_AP_Port;
          ShowModeError(Resources.SettingsPanel_Mode_Repeater_Port, errorDetailTooltip, link);
          foundProblem = true;
          return;
        }

        // When the band mode is missing, the support of every interface is also written to the
        // debug log for diagnosis.
        if (!HasSharingMode(SharingType.ConfigBand)) {
          link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249656884);
          errorDetailTooltip = Resources.SettingsPanel_Mode_AP_Unsupported;
          ShowModeError(Resources.SettingsPanel_Mode_AP_UnsupportedShort, errorDetailTooltip, link);
          foundProblem = true;
          log.Warn("Settings|WiFi Sharing Unsupported");
          LogSharingModes(SharingType.ConfigBand);
          return;
        }
      } else if (disabledCheckBox.Checked) {
        // The disabled-checkbox mode needs the Order 18 filter, a WifiSharing interface and
        // ConfigBand5G80MHz support, checked in that order.
        ProductBase catalog = ProductCatalog.LoadFromResource();
        bool allowed = false;
        foreach (PrioritizedFilter entry in catalog.Products) {
          if (entry.Order == 18) {
            allowed = entry.Filter(catalog);
            break;
          }
        }

        if (!allowed) {
          errorDetailTooltip = Resources.SettingsPanel_Mode_Repeat_MAX + MainForm.GetMaxFeatureMessage();
          ShowModeError(MainForm.GetMaxFeatureMessage(), errorDetailTooltip, StringLookup.Get(1249656981));
          foundProblem = true;
          return;
        }

        if (!HasInterfaceOfType(InterfaceType.WifiSharing)) {
          link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249656864);
          errorDetailTooltip = Resources.SettingsPanel_Mode_AP_Port;
          ShowModeError(Resources.SettingsPanel_Mode_Repeater_Port, errorDetailTooltip, link);
          foundProblem = true;
          log.Warn("Settings|WiFi Repeater Unsupported");
          return;
        }

        if (!HasSharingMode(SharingType.ConfigBand5G80MHz)) {
          link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249656884);
          errorDetailTooltip = Resources.SettingsPanel_Mode_AP_Unsupported;
          ShowModeError(Resources.SettingsPanel_Mode_AP_UnsupportedShort, errorDetailTooltip, link);
          foundProblem = true;
          log.Warn("Settings|WiFi Repeater Unsupported");
          LogSharingModes(SharingType.ConfigBand5G80MHz);
          return;
        }
      } else {
        // No mode checkbox is checked; this is reported as an error.
        errorDetailTooltip = StringLookup.Get(1249660832);
        ShowModeError(errorDetailTooltip, null, null);
        foundProblem = true;
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|Mode Detection", ex);
      errorDetailTooltip = Resources.SettingsPanel_Mode_error;
      ShowModeError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowModeError(null, null, null);
      }

      // This runs in finally, so it covers every path, including exceptions. The service button
      // stays enabled when no problem was found, or whenever the service state is ServiceDown even
      // with a problem.
      serviceButton.Enabled = (MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.ServiceDown || foundProblem == false);

      if(!doCheck) {
        ClearModeHint(null, null, null);
      }
    }
  }

  /// <summary>
  /// Suggests the 5 GHz band when the hotspot hardware can use it
  /// </summary>
  private void ValidateFiveGhz(ref bool hasIssue, ref string errorDetailTooltip) {
    // This validator only offers a hint. The sole error path is an unexpected exception.
    bool foundProblem = false;
    bool doCheck = false;

    try {
      // The hint appears only in manual mode with auto unchecked, when some interface supports
      // ConfigBand and CanUseFiveGhz returns true.
      if(!autoCheckBox.Checked && ManualCheckBox.Checked && HasSharingMode(SharingType.ConfigBand) && CanUseFiveGhz()) {
        string offer = ((IxledorTheme.Theme)ThemeProvider.GetTheme()).URLModifier;
        string link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249660771) + (string.IsNullOrEmpty(offer) ? string.Empty : "&" + offer);
        ShowFiveGhzHint(
          Resources.SettingsPanel_Wifi_5GShort,
          Resources.SettingsPanel_Wifi_5G,
          link);
        doCheck = true;
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|5Ghz Check", ex);
      errorDetailTooltip = Resources.SettingsPanel_Mode_error;
      ShowFiveGhzError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowFiveGhzError(null, null, null);
      }

      if (!doCheck) {
        ShowFiveGhzHint(null, null, null);
      }
    }
  }

  // Various helper Functions

  private bool HasInterfaceOfType(InterfaceType iType) {
    // A null list is logged and treated as no match. Otherwise the first interface of the
    // requested type returns true.
    if (interfaceList == null) {
      log.Warn("Settings|HasSharingMode|localPlugins was null");
    } else {
      foreach (InterfaceData itr in interfaceList) {
        if (itr.Type == iType) {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// A Wi-Fi client that reports a channel above zero decides the result, and the last such client
  /// wins. A channel below 30 gives false and 30 or more gives true. With no such client, any
  /// sharing interface reporting a channel below 30 gives false; otherwise the result is true.
  /// </summary>
  private bool CanUseFiveGhz() {
    bool found24 = false;
    bool? found5 = null;
    // Example: a client on channel 36 gives true; a client on channel 6 gives false. No client
    // plus a sharing interface on channel 11 gives false. No channel data at all gives true.
    foreach (InterfaceData nic in interfaceList) {
      if (nic.Type == InterfaceType.WifiClient) {
        if (nic.ExtraData.wii != null && nic.ExtraData.wii.Channel > 0) {
          if (nic.ExtraData.wii.Channel < 30) {
            found5 = false;
          } else {
            found5 = true;
          }
        }
      } else if (nic.Type == InterfaceType.WifiSharing) {
        if (nic.ExtraData.wii != null && nic.ExtraData.wii.Channel < 30) {
          found24 = true;
        }
      }
    }

    if (found5.HasValue) return found5.Value;
    return (!found24);
  }

  /// <summary>
  /// Returns true as soon as any interface lists the requested mode. A null list is logged and
  /// gives false.
  /// </summary>
  private bool HasSharingMode(SharingType sMode) {
    if (interfaceList == null) {
      log.Warn("Settings|HasSharingType|localPlugins was null");
    } else {
      foreach (InterfaceData itr in interfaceList) {
        foreach (SharingMode smEntry in itr.SupportedModes) {
          if (smEntry.mode == sMode) {
            return true;
          }
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Writes one debug line per interface saying whether it supports the mode. Interfaces with
  /// several matching entries are still logged only once.
  /// </summary>
  private void LogSharingModes(SharingType sMode) {
    if (interfaceList == null) {
      log.Warn("Settings|showAvailableInterfacesSupport|localPlugins was null");
      return;
    }

    foreach (InterfaceData itr in interfaceList) {
      bool doesit = false;
      foreach (SharingMode smEntry in itr.SupportedModes) {
        if (smEntry.mode == sMode) {
          doesit = true;
        }
      }

      if (doesit) {
        log.Debug("Interface '" + itr.Name + "' supports " + sMode);
      } else {
        log.Debug("Interface '" + itr.Name + "' does not support " + sMode);
      }
    }
  }

  /// <summary>
  /// Checkes to see if sharingover with NAT enabled is going to cause interruptions for local network
  /// </summary>
  private void ValidateShareOver(ref bool hasIssue, ref string errorDetailTooltip) {
    // Runs only in auto mode and only while the share-over combo is enabled. A disabled combo
    // passes without checks and clears both displays.
    bool doCheck = false;
    bool foundProblem = false;
    try {
      if (!autoCheckBox.Checked) {
        return;
      }

      // A missing selection and a Tag that is not InterfaceData are both reported as no device.
      if (shareOverComboBox.Enabled) {
        if (shareOverComboBox.SelectedItem == null) {
          errorDetailTooltip = Resources.SettingsPanel_ShareOver_NoDevice;
          ShowShareOverError(Resources.SettingsPanel_ShareOver_NoDevice, errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        ImagedComboBoxItem selectedItem = shareOverComboBox.SelectedItem;
        if (selectedItem == null) {
          errorDetailTooltip = Resources.SettingsPanel_ShareOver_NoDevice;
          ShowShareOverError(Resources.SettingsPanel_ShareOver_NoDeviceSHort, errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        InterfaceData shareInt = selectedItem.Tag as InterfaceData;
        if (shareInt == null) {
          errorDetailTooltip = Resources.SettingsPanel_ShareOver_NoDevice;
          ShowShareOverError(Resources.SettingsPanel_ShareOver_NoDeviceSHort, errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        // A share-over interface that has internet triggers only a hint, not an error. The hint's
        // text is formatted with the ConfigETH5 sharing type name.
        if (shareInt.hasInternet && autoCheckBox.Checked) {
          string offer = ((IxledorTheme.Theme)ThemeProvider.GetTheme()).URLModifier;
          string link = StringLookup.Get(1249654066) + AppInfoProvider.GetInfo().HostName + StringLookup.Get(1249649327) + AppInfoProvider.GetInfo().PathPrefix + StringLookup.Get(1249660489) + (string.IsNullOrEmpty(offer) ? string.Empty : "&" + offer);
          ShowShareOverHint(
            string.Format(Resources.SettingsPanel_ShareOver_Disconnect, InterfaceHelper.GetSharingTypeName(SharingType.ConfigETH5, true)),
            null,
            link);
          doCheck = true;
        }
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|Shareover Issue Detection", ex);
      errorDetailTooltip = Resources.SettingsPanel_ShareOver_Error;
      ShowShareOverError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowShareOverError(null, null, null);
      }

      if (!doCheck) {
        ShowShareOverHint(null, null, null);
      }
    }
  }

  /// <summary>
  /// Validates Password (or cleans it up)
  /// </summary>
  private void ValidatePassword(ref bool hasIssue, ref string errorDetailTooltip) {
    // Only manual mode validates the password. In other modes the finally block clears the
    // password error.
    string password;
    bool foundProblem = false;

    bool doCheck = false;

    try {
      password = passwordTextBox.Text;
      if (ManualCheckBox.Checked) {
        if (password.Length == 0) {
          errorDetailTooltip = Resources.SettingsPanel_Pass_Missing;
          ShowPasswordError(Resources.SettingsPanel_Pass_MissingShort, errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        // The checks run in order: empty, then shorter than 8, then more than 63 (trimmed), then
        // characters. These bounds match the length and character limits of a WPA passphrase.
        if (password.Length < 8) {
          errorDetailTooltip = Resources.SettingsPanel_Pass_Short;
          ShowPasswordError(Resources.SettingsPanel_Pass_ShortShort, errorDetailTooltip, null);
          foundProblem = true;
          return;
        }

        // Overlong input is not an error; the first 63 characters are kept and written back to the
        // text box. Example: 70 characters become 63. Any character beyond 63 is dropped before
        // the character check below.
        if (password.Length > 63) {
          password = password.Substring(0, 63);
          passwordTextBox.Text = password;
        }

        // Each character must lie between space and tilde, the printable ASCII range. The first
        // character outside it is shown in the message.
        char[] hotspotPw = password.ToCharArray();
        foreach (char xx in hotspotPw) {
          if (xx < Convert.ToChar(0x20) || xx > Convert.ToChar(0x7e)) {
            errorDetailTooltip = string.Format(Resources.SettingsPanel_Pass_InvalidChar, xx.ToString());
            ShowPasswordError(string.Format(Resources.SettingsPanel_InvalidCharShort, xx.ToString()), errorDetailTooltip, null);
            foundProblem = true;
            return;
          }
        }
      }

      return;
    } catch (Exception ex) {
      log.Error("Settings|Password Check", ex);
      errorDetailTooltip = Resources.SettingsPanel_Pass_Error;
      ShowPasswordError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowPasswordError(null, null, null);
      }

      if (!doCheck) {
        ClearPasswordHint(null, null, null);
      }
    }
  }

  /// <summary>
  /// Appends length characters, each taken from the looked-up string at a secure index from 0 to
  /// 15. That string must therefore have at least 16 characters.
  /// </summary>
  public static string GenerateRandomString(int length) {
    StringBuilder builder = new StringBuilder(length);
    for (int i = 0; i < length; i++) {
      builder.Append(StringLookup.Get(1249660414)[NextSecureIndex(16)]);
    }
    return builder.ToString();
  }

  /// <summary>
  /// Positions before the last alternate: even positions draw from the first string (index below
  /// 20) and odd positions from the second (below 6). A final character from a third string (below
  /// 10) is always added. Example: length 8 gives positions 0, 2, 4, 6 from the first string, 1, 3,
  /// 5 from the second, then one more, for 8 characters. Length 0 or 1 yields a single character.
  /// </summary>
  public static string GeneratePronounceableName(int length) {
    StringBuilder builder = new StringBuilder(length);
    for (int i = 0; i < length - 1; i++) {
      if (i % 2 == 0) {
        builder.Append(StringLookup.Get(1249660369)[NextSecureIndex(20)]);
      } else {
        builder.Append(StringLookup.Get(1249660332)[NextSecureIndex(6)]);
      }
    }
    builder.Append(StringLookup.Get(1249660345)[NextSecureIndex(10)]);
    return builder.ToString();
  }

  /// <summary>
  /// Each call creates and disposes its own cryptographic generator and reads 4 random bytes.
  /// </summary>
  private static int NextSecureIndex(int maxValue) {
    byte[] buffer = new byte[4];
    using (RandomNumberGenerator generator = RandomNumberGenerator.Create()) {
      generator.GetBytes(buffer);
    }
    // The bytes are read as an unsigned 32-bit value and reduced modulo maxValue, giving 0 to
    // maxValue-1. A maxValue of 0 throws a division-by-zero exception.
    return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxValue);
  }

  /// <summary>
  /// The 8 characters generated meet ValidatePassword's minimum length and come from the lookup
  /// strings above.
  /// </summary>
  public void RandomizePassword() {
    if (ManualCheckBox.Checked) {
      passwordTextBox.Text = GeneratePronounceableName(8);
    }
  }

  /// <summary>
  /// Validates SSID entered by User
  /// </summary>
  private void ValidateSsid(ref bool hasIssue, ref string errorDetailTooltip) {
    // Only an enabled SSID box in manual mode is checked. An empty SSID is the only error apart
    // from exceptions.
    bool doCheck = false;
    bool foundProblem = false;

    try {
      if (ssidTextBox.Enabled) {
        string ssid = ssidTextBox.Text;
        if (ManualCheckBox.Checked) {
          if (ssid.Length < 1) {
            errorDetailTooltip = Resources.SettingsPanel_SSID_Empty;
            ShowSsidError(Resources.SettingsPanel_SSID_EmptySHort, errorDetailTooltip, null);
            foundProblem = true;
            return;
          }

          // An SSID over 32 UTF-8 bytes is silently shortened and written back to the box; it does
          // not count as an error.
          string ssidFix = TruncateToUtf8Bytes(ssid);
          if (!ssid.Equals(ssidFix)) {
            ssidTextBox.Text = ssidFix;
            ssid = ssidFix;
          }
        }
      }

      return;
    } catch (Exception ex) {
      errorDetailTooltip = Resources.SettingsPanel_SSID_Error;
      log.Error("Settings|SSID Check", ex);
      ShowSsidError(Resources.SettingsPanel_Unknown, errorDetailTooltip, null);
      foundProblem = true;
      return;
    } finally {
      if (foundProblem) {
        hasIssue = true;
      } else {
        ShowSsidError(null, null, null);
      }

      if (!doCheck) {
        ShowSsidHint(null, null, null);
      }
    }
  }

  /// <summary>
  /// 32 bytes is the 802.11 SSID length limit. It is counted in UTF-8 bytes, not characters, so
  /// non-ASCII text reaches the limit with fewer characters.
  /// </summary>
  private static string TruncateToUtf8Bytes(string input) {
    int max_ssidlen = 32;

    if (Encoding.UTF8.GetByteCount(input) <= max_ssidlen) {
      return input;
    } else {
      int outputlen = 0;
      StringBuilder output = new StringBuilder();
      // Walks whole text elements so a surrogate pair or combined character is never split. It
      // stops at the first element that would push the total past 32 bytes. Example: 30 ASCII
      // characters plus a 4-byte emoji make 34 bytes, so the emoji is dropped and 30 characters
      // remain.
      TextElementEnumerator lengthtester = StringInfo.GetTextElementEnumerator(input);
      while (lengthtester.MoveNext()) {
        string next_emoji = lengthtester.GetTextElement();
        int next_emoji_bytelen = Encoding.UTF8.GetByteCount(next_emoji);
        if (outputlen + next_emoji_bytelen <= max_ssidlen) {
          output.Append(next_emoji);
          outputlen += next_emoji_bytelen;
        } else {
          break;
        }
      }
      return output.ToString();
    }
  }
}
