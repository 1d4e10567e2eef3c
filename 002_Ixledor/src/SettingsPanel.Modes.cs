/*
 * Drives the settings panel's mode switching and internet adapter choice. SelectBestInterface
 * scans the internet combo box in up to four passes, selects the winning entry and writes its GUID
 * and internet flag into hotspotSettings. Product feature checks, each a lookup of a filter by its
 * order in a freshly loaded catalog, decide which controls are enabled or shown and which entries
 * may win. The three mode checkboxes act as a radio group: each Set...Mode method checks one,
 * clears the others, relays out the panels and then applies the configuration.
 */
using Ixledor.Library.Network.Adapter;
using static Ixledor.NAT.Interfaces;
using Ixledor.ServiceComms;
using Ixledor.UiElements;
using IxledorTheme.HotspotTheme;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

internal sealed partial class SettingsPanel : UserControl
{
	/// <summary>
	/// Returns the Filter result of the first catalog filter whose Order equals the argument, or
	/// false when no filter has that order. The catalog is reloaded from the resource on every
	/// call.
	/// </summary>
	private static bool IsProductFeatureEnabled(int order)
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
	/// Pass one prefers the adapter with the route GUID. Pass two takes the first other
	/// unrestricted adapter with internet. Pass three can override with an "auto" entry. Pass four
	/// can override with the preferred hardware adapter. Example: items [P preferred with internet,
	/// B with internet, C matching the route with internet]. Pass one gives internetCount=1 and
	/// bestIndex=2. Pass two flags P, counts B (internetCount=2) and skips C. Pass four then picks
	/// P, so bestIndex=0.
	/// </summary>
	private void SelectBestInterface()
	{
		int index = -1;
		int bestIndex = -1;
		int internetCount = 0;
		bool hasPreferredAdapter = false;
		// Runs only when a best route interface GUID comes back as a non-empty string.
		if (Information.GetBestIntefaceGuidForRoute(StringLookup.Get(1249668227)) is string text && (text != string.Empty) && internetComboBox.Items != null)
		{
			foreach (ImagedComboBoxItem item in internetComboBox.Items)
			{
				index++;
				try
				{
					if (item.Tag is IxledorNOWServiceClient.InterfaceData)
					{
						IxledorNOWServiceClient.InterfaceData interfaceData = (IxledorNOWServiceClient.InterfaceData)item.Tag;
						if (interfaceData.Guid == text)
						{
							if (interfaceData.hasInternet)
							{
								internetCount++;
								// A restricted adapter counts toward internetCount but is only
								// chosen when feature 3 is enabled.
								if (interfaceData.ExtraData.rii == null || !interfaceData.ExtraData.rii.Restricted || IsProductFeatureEnabled(3))
								{
									bestIndex = index;
								}
							}
							// GUIDs identify a single entry, so the scan stops at the first match.
							break;
						}
					}
				}
				catch (Exception ex)
				{
					log.Error(StringLookup.Get(1249672158), ex);
				}
			}
		}
		index = -1;
		if (internetComboBox.Items != null)
		{
			foreach (ImagedComboBoxItem item2 in internetComboBox.Items)
			{
				index++;
				try
				{
					if (item2.Tag is IxledorNOWServiceClient.InterfaceData)
					{
						IxledorNOWServiceClient.InterfaceData interfaceData2 = (IxledorNOWServiceClient.InterfaceData)item2.Tag;
						string name = interfaceData2.Name;
						// The preferred adapter is only flagged here. It is neither counted nor
						// chosen, and pass four decides on it.
						if (interfaceData2.HardwareId == StringLookup.Get(1249672092))
						{
							hasPreferredAdapter = true;
							continue;
						}
						// Hotspot-type adapters with a known name are never candidates for the
						// internet source.
						if (interfaceData2.Type == InterfaceType.HOTSPOT && IsKnownName(name))
						{
							continue;
						}
						// The entry already chosen in pass one is skipped so that it is not
						// counted a second time.
						if (index != bestIndex)
						{
							if (interfaceData2.hasInternet)
							{
								internetCount++;
							}
							if (interfaceData2.ExtraData.rii != null && interfaceData2.ExtraData.rii.Restricted && !IsProductFeatureEnabled(3))
							{
								continue;
							}
							// Only the first eligible entry wins here, and only when pass one
							// chose nothing.
							if (interfaceData2.hasInternet && bestIndex == -1)
							{
								bestIndex = index;
							}
						}
					}
				}
				catch (Exception ex2)
				{
					log.Error(StringLookup.Get(1249672044), ex2);
				}
			}
		}
		// Entries tagged with a plain string rather than interface data are the special choices.
		// When feature 2 is on, the last one matching this value wins over every earlier pick.
		if (IsProductFeatureEnabled(2))
		{
			index = -1;
			if (internetComboBox.Items != null)
			{
				foreach (ImagedComboBoxItem item3 in internetComboBox.Items)
				{
					index++;
					try
					{
						string tag = item3.Tag as string;
						if (tag != null && tag == StringLookup.Get(1249644487))
						{
							bestIndex = index;
						}
					}
					catch (Exception ex3)
					{
						log.Error(StringLookup.Get(1249671981), ex3);
					}
				}
			}
		}
		// The preferred adapter overrides the other picks only when more than one other
		// internet-capable adapter was counted and it has internet itself.
		if (hasPreferredAdapter && internetCount > 1)
		{
			index = -1;
			if (internetComboBox.Items != null)
			{
				foreach (ImagedComboBoxItem item4 in internetComboBox.Items)
				{
					index++;
					try
					{
						IxledorNOWServiceClient.InterfaceData interfaceData3 = item4.Tag as IxledorNOWServiceClient.InterfaceData;
						if (interfaceData3 != null && (interfaceData3.HardwareId == StringLookup.Get(1249672092) && interfaceData3.hasInternet))
						{
							bestIndex = index;
						}
					}
					catch (Exception ex4)
					{
						log.Error(StringLookup.Get(1249671966), ex4);
					}
				}
			}
		}
		// index is still -1 only when the combo box had no item list.
		if (index != -1)
		{
			internetComboBox.SelectedIndex = bestIndex;
			ImagedComboBoxItem selectedItem = internetComboBox.SelectedItem;
			if (selectedItem == null)
			{
				return;
			}
			// Untagged entries are the fixed choices. An entry whose text contains the localized
			// "Auto" label stores the same lookup value that pass three matches, with internet on.
			// Any other untagged entry turns internet off.
			if (selectedItem.Tag == null)
			{
				if (selectedItem.Text.ToString().Contains(Ixledor.LibTongue.Properties.Resources.SettingsPanel_pboxStart_Click_Auto))
				{
					hotspotSettings.internetGuid = StringLookup.Get(1249644487);
					hotspotSettings.internet = true;
				}
				else
				{
					hotspotSettings.internetGuid = StringLookup.Get(1249644536);
					hotspotSettings.internet = false;
				}
			}
			else
			{
				IxledorNOWServiceClient.InterfaceData interfaceData4 = selectedItem.Tag as IxledorNOWServiceClient.InterfaceData;
				if (interfaceData4 != null)
				{
					hotspotSettings.internetGuid = interfaceData4.Guid;
					hotspotSettings.internet = true;
				}
			}
		}
	}

	private void FocusPanelOnActivate(object sender, EventArgs e)
	{
		// Gives focus to focusPanel only when no child control already holds focus.
		if (ActiveControl == null)
		{
			focusPanel.Focus();
		}
	}

	private void OnNetworkHelpClicked(object sender, EventArgs e)
	{
		Ixledor.gopher.Lib.DoN(StringLookup.Get(1249669326), null);
	}

	internal void UpdateControlVisibility()
	{
		// When feature 8 is off, the password and name options are locked and Edit and Reset are
		// offered instead. ClientsCheckBox is enabled in both cases.
		if (!IsProductFeatureEnabled(8))
		{
			PasswordCheckBox.Enabled = false;
			NameCheckBox.Enabled = false;
			ClientsCheckBox.Enabled = true;
			EditButton.Visible = true;
			ResetButton.Visible = true;
		}
		else
		{
			PasswordCheckBox.Enabled = true;
			NameCheckBox.Enabled = true;
			ClientsCheckBox.Enabled = true;
			EditButton.Visible = false;
			ResetButton.Visible = false;
		}
		if (!IsProductFeatureEnabled(4))
		{
			HelpButton.Visible = true;
		}
		else
		{
			HelpButton.Visible = false;
		}
		// When feature 17 is off, the profile combo box also jumps to the hotspot adapter's
		// profile.
		if (!IsProductFeatureEnabled(17))
		{
			InfoButton.Visible = true;
			SelectProfileByName(HotspotAdapterName);
		}
		else
		{
			InfoButton.Visible = false;
		}
	}

	private void ReportUnavailableOptions(object sender, EventArgs e)
	{
		// The callout appears only when both options are locked, which UpdateControlVisibility
		// does when feature 8 is off.
		if (!PasswordCheckBox.Enabled && !NameCheckBox.Enabled)
		{
			MainForm.GetInstance().ShowCallOutWithLink(StringLookup.Get(1249672218), null);
		}
	}

	private void OnModeChanged(object sender, EventArgs e)
	{
		RandomizePassword();
	}

	private void OnRefreshRequested(object sender, EventArgs e)
	{
		TogglePasswordVisibility();
	}

	public bool SetManualMode()
	{
		if (autoCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671878));
		}
		if (ManualCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671842));
		}
		if (disabledCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671869));
		}
		// Exactly one mode box ends up checked. ApplyModeLayout reads these states, so they must
		// be set before it runs.
		ManualCheckBox.Checked = true;
		autoCheckBox.Checked = false;
		disabledCheckBox.Checked = false;
		ApplyModeLayout();
		ApplyModeConfig();
		// Reports success only when errorBox is hidden after ApplyModeConfig has run.
		return !errorBox.Visible;
	}

	public bool SetAutoMode()
	{
		if (autoCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671878));
		}
		if (ManualCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671842));
		}
		if (disabledCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671869));
		}
		autoCheckBox.Checked = true;
		ManualCheckBox.Checked = false;
		disabledCheckBox.Checked = false;
		ApplyModeLayout();
		ApplyModeConfig();
		return !errorBox.Visible;
	}

	public bool SetDisabledMode()
	{
		if (autoCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671878));
		}
		if (ManualCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671842));
		}
		if (disabledCheckBox == null)
		{
			log.Error(StringLookup.Get(1249671869));
		}
		disabledCheckBox.Checked = true;
		autoCheckBox.Checked = false;
		ManualCheckBox.Checked = false;
		ApplyModeLayout();
		ApplyModeConfig();
		return !errorBox.Visible;
	}

	private void ApplyModeLayout()
	{
		// Suspending layout lets all the panel visibility changes be laid out in one pass. If no
		// mode box is checked, the panels are left unchanged. firewallLayout is shown in every
		// mode.
		SuspendLayout();
		if (autoCheckBox.Checked)
		{
			bridgePanel.Visible = false;
			disabledPanel.Visible = false;
			adapterPanel.Visible = true;
			directPanel.Visible = true;
			firewallLayout.Visible = true;
		}
		else if (ManualCheckBox.Checked)
		{
			directPanel.Visible = false;
			disabledPanel.Visible = false;
			adapterPanel.Visible = true;
			bridgePanel.Visible = true;
			firewallLayout.Visible = true;
		}
		else if (disabledCheckBox.Checked)
		{
			directPanel.Visible = false;
			bridgePanel.Visible = false;
			adapterPanel.Visible = false;
			disabledPanel.Visible = true;
			firewallLayout.Visible = true;
		}
		ResumeLayout();
	}

	private void OnManualRadioClick(object sender, EventArgs e)
	{
		SetManualMode();
	}

	private void OnAutoRadioClick(object sender, EventArgs e)
	{
		// When feature 9 is off, the link is opened first, but the switch to auto mode still
		// happens.
		if (!IsProductFeatureEnabled(9))
		{
			Ixledor.gopher.Lib.DoN(StringLookup.Get(1249671836), null);
		}
		SetAutoMode();
	}

	private void OnDisabledRadioClick(object sender, EventArgs e)
	{
		if (!IsProductFeatureEnabled(18))
		{
			Ixledor.gopher.Lib.DoN(StringLookup.Get(1249671791), null);
		}
		SetDisabledMode();
	}

	private void OnDisabledCheckChanged(object sender, EventArgs e)
	{
		ApplyCheckColor(disabledCheckBox);
	}

	private void OnAutoCheckChanged(object sender, EventArgs e)
	{
		ApplyCheckColor(autoCheckBox);
	}

	private void OnManualCheckChanged(object sender, EventArgs e)
	{
		ApplyCheckColor(ManualCheckBox);
	}

	private void ApplyCheckColor(CheckBox checkBox)
	{
		// No theme is fetched in the designer, so text colours there keep their defaults.
		Theme theme = DesignMode ? null : ThemeProvider.GetTheme();
		if (theme != null)
		{
			checkBox.ForeColor = (checkBox.Checked ? theme.ColorFontLight : theme.ColorFontDark);
		}
	}

	private void OnLabelLinkClicked(object sender, EventArgs e)
	{
		// A Label's Tag carries the command to start. Labels whose Tag is missing, not a string or
		// blank are ignored. A failure is logged with that command appended.
		if (sender is Label label && label.Tag is string text && !string.IsNullOrWhiteSpace(text))
		{
			try
			{
				Ixledor.Library.Commands.Start(text, null, null);
			}
			catch (Exception ex)
			{
				log.Error(StringLookup.Get(1249671806) + text, ex);
			}
		}
	}

	private void OnProfileChanged2(object sender, EventArgs e)
	{
		ApplyBridgeConfig();
		// NAT menu items are disabled while the bridge adapter's profile is selected. When nothing
		// is selected, the name is empty, so they stay enabled.
		MainMenuBuilder.GetInstance().SetNatItemsEnabled(!GetSelectedProfileName().Equals(BridgeAdapterName));
	}

	private void OnWebHelpClicked(object sender, EventArgs e)
	{
		Ixledor.gopher.Lib.DoN(StringLookup.Get(1249671770), null);
	}

	internal void SetSavedProfiles(IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile[] profiles)
	{
		savedProfiles = profiles;
		RefreshFromSettings();
	}

	private void OnRefreshClicked(object sender, EventArgs e)
	{
		ApplyRepeaterConfig();
	}

	public string GetSelectedProfileName()
	{
		ImagedComboBoxItem selectedItem = ProfileComboBox.SelectedItem;
		if (selectedItem != null)
		{
			return selectedItem.Text;
		}
		return string.Empty;
	}

	public void SelectProfileByName(string name)
	{
		int index = 0;
		foreach (ImagedComboBoxItem item in ProfileComboBox.Items)
		{
			// Matching is exact and case-sensitive. The first match wins, and no match leaves the
			// selection unchanged.
			if (item.Text.Equals(name))
			{
				ProfileComboBox.SelectedIndex = index;
				break;
			}
			index++;
		}
	}

	private void OnEmojiButtonClick(object sender, EventArgs e)
	{
		if (emojiKeyboard != null)
		{
			emojiKeyboard.Show();
			emojiKeyboard.BringToFront();
			Rectangle bounds = Screen.FromControl(this).Bounds;
			Point point = PointToScreen(ssidTextBox.Location);
			// The keyboard opens below the SSID box only if it fits with one extra keyboard height
			// to spare. Example: screen height 1080, Y=600, keyboard 200, box 20 gives
			// 600+200+20+200=1020 < 1080, so Y becomes 820. Otherwise it is raised by the box
			// height.
			if (point.Y + emojiKeyboard.Height + ssidTextBox.Height + emojiKeyboard.Height < bounds.Y + bounds.Height)
			{
				point.Y += emojiKeyboard.Height + ssidTextBox.Height;
			}
			else
			{
				point.Y -= ssidTextBox.Height;
			}
			// Centres the keyboard on the box, then clamps it to the screen edges. Example:
			// keyboard 300 wide and box 200 wide shifts X left by 50.
			point.X -= (emojiKeyboard.Width - ssidTextBox.Width) / 2;
			if (point.X < bounds.X)
			{
				point.X = bounds.X;
			}
			else if (point.X + emojiKeyboard.Width > bounds.X + bounds.Width)
			{
				point.X = bounds.X + bounds.Width - emojiKeyboard.Width;
			}
			emojiKeyboard.Location = point;
			// The handler hides the keyboard the next time the form is activated.
			FindForm().Activated += new EventHandler(OnFormActivatedHideEmoji);
		}
	}

	private void OnFormActivatedHideEmoji(object sender, EventArgs e)
	{
		// Detaches itself so that each show gets one hide.
		FindForm().Activated -= new EventHandler(OnFormActivatedHideEmoji);
		if (emojiKeyboard != null)
		{
			emojiKeyboard.Hide();
		}
	}

	private void InsertEmoji(string emoji)
	{
		// The caret position is saved before Text is replaced so that the caret can be set after
		// the inserted text.
		int selectionStart = ssidTextBox.SelectionStart;
		if (selectionStart > -1)
		{
			ssidTextBox.Text = ssidTextBox.Text.Insert(ssidTextBox.SelectionStart, emoji);
			// Advances the caret past the emoji's UTF-16 chars.
			ssidTextBox.SelectionStart = selectionStart + emoji.Length;
		}
		else
		{
			ssidTextBox.Text += emoji;
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Releases designer-created components only on an explicit dispose, not from a finalizer.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
