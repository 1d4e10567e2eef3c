/*
 * Builds the hotspot settings panel. The constructor localizes every label, adds an emoji picker
 * on Windows 8 or later, forces handle creation, applies the theme and loads the interface-type
 * icons. RefreshSettings runs on the UI thread, or posts ReloadInterfaces there when called from
 * another thread, and rebuilds the Internet list and control state from saved settings.
 * CheckSettingsChanged compares the current controls with the hotspotSettings snapshot and moves
 * the main form into the Update state when any value differs, or back to a state taken from the
 * sharing status when none do. Password visibility is kept in UIOptionsStore and mirrored to the
 * main form.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixledor;
using Ixledor.LibTongue.Properties;
using static Ixledor.NAT.Interfaces;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;
using Ixledor.Library;
using Ixledor.ServiceComms;
using Ixledor.UiElements;
using Ixledor.UiElements.EmojiControls;
using static Ixledor.UiElements.EmojiControls.Emojis;
internal sealed partial class SettingsPanel : UserControl
{
    public bool isActive = true;

    /// <summary>
    /// Order matters here: labels and the profile list are filled first, then the optional emoji
    /// button, then handle and control creation, then the theme, and last the icon list whose count
    /// is recorded in imageCount.
    /// </summary>
    public SettingsPanel()
    {
        this.InitializeComponent();
        this.serviceButton.Text = Resources.SettingsPanel_SettingsPanel_Initializing;
        this.serviceNotRunningLabel.Text = Resources.SettingsPanel_SettingsPanel_The_Service_is_not_running__Click_the_Start_Service_button_below_to_start_the_service_;
        this.firewallLabel.Text = Resources.SettingsPanel_SettingsPanel_Firewall;
        this.ClientsCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Allow_Ad_Block;
        this.NameCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Allow_Local_Network_Access;
        this.PasswordCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Allow_Internet_Access;
        this.repeatNetworkLabel.Text = Resources.SettingsPanel_SettingsPanel_Wi_Fi_Network_to_Repeat;
        this.disabledCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Wi_Fi_Repeater;
        // Routed lands at index 0 and Bridged at index 1. The same resource strings back
        // HotspotAdapterName and BridgeAdapterName, so a profile name read back from this box can
        // be compared with those statics in CheckSettingsChanged.
        this.ProfileComboBox.Items.AddRange(new ImagedComboBoxItem[]
		{
			new ImagedComboBoxItem(Resources.SettingsPanel_ACCESS_ROUTED_Routed),
			new ImagedComboBoxItem(Resources.SettingsPanel_ACCESS_BRIDGED_Bridged)
		});
        this.bridgedLabel.Text = Resources.SettingsPanel_SettingsPanel_Network_Access;
        this.createHotspotLabel.Text = Resources.SettingsPanel_SettingsPanel_Create_a___;
        this.autoCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Wired_Router;
        this.internetToShareLabel.Text = Resources.SettingsPanel_SettingsPanel_Internet_to_Share;
        this.helpPickLabel.Text = Resources.SettingsPanel_SettingsPanel_Help_me_pick;
        this.toolTip.SetToolTip(this.helpPickLabel, Resources.SettingsPanel_SettingsPanel_Help_picking_best_Internet_Connection);
        this.showPasswordButton.Text = Resources.NewUI_Show;
        this.passwordCaption.Text = Resources.SettingsPanel_SettingsPanel_Password;
        this.generatePasswordButton.Text = Resources.SettingsPanel_SettingsPanel_Generate_Password;
        this.hotspotNameLabel.Text = Resources.SettingsPanel_SettingsPanel_Hotspot_Name;
        this.shareOverLabel.Text = Resources.SettingsPanel_SettingsPanel_Share_Over;
        this.ManualCheckBox.Text = Resources.SettingsPanel_SettingsPanel_Wi_Fi_Hotspot;
        // Below Windows 8 the button is hidden and emojiKeyboard stays null, so any code reaching
        // the keyboard has to allow for that.
        if (Ixledor.Library.OS.IsAtLeastWin8())
        {
            this.emojiButton.Visible = true;
            this.emojiKeyboard = new EmojiKeyboard();
            this.emojiKeyboard.EmojiClicked += new EmojiKeyboard.EmojiClickedHandler(this.InsertEmoji);
            Emoji emoji = new Emoji
            {
                FileName = "emoji_smiley"
            };
            this.emojiButton.BackgroundImage = emoji.GetImage();
            // Setting minimum, maximum and actual size to the same 25x23 keeps the layout panels
            // from stretching or shrinking the button.
            this.emojiButton.MaximumSize = new Size(25, 23);
            this.emojiButton.MinimumSize = new Size(25, 23);
            this.emojiButton.Size = new Size(25, 23);
        }
        else
        {
            this.emojiButton.Visible = false;
        }
        // A handle must exist before BeginInvoke can be used in RefreshSettings. A failure here is
        // only logged, and construction still goes on to CreateControl and the rest of the setup.
        if (!this.IsHandleCreated)
        {
            try {
                base.CreateHandle();
            } catch (Exception ex) {
                SettingsPanel.log.Error("Hotspot failed to create handle", ex);
            }
        }
        base.CreateControl();
        this.ApplyTheme();
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        this.ssidTextBox.ExtensionViolationAttempt += new ExtensionedTextBox.ExtensionViolation(this.OnSsidExtensionViolation);
        this.SetPasswordVisible(UIOptionsStore.GetOptions().showPassword);
        // Each image's index in statusImageList is its position in this sequence, from 0 for the
        // Wi-Fi share type to 11 for the Wi-Fi interface type, so reordering these lines changes
        // which icon an index selects.
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InternetShareTypeWiFi)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InternetShareTypeEthernet)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InternetShareTypeDial)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeHyperV)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeIpsec)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeMulticast)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeOther)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypePPP)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypePPPoE)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeSLIP)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeVirtualNIC)));
        this.statusImageList.Images.Add(new Bitmap(executingAssembly.GetManifestResourceStream(Resources.InterfaceTypeWifi)));
        // After the twelve adds above, imageCount is 12.
        this.imageCount = this.statusImageList.Images.Count;
    }

    /// <summary>
    /// Subscribed to ssidTextBox.ExtensionViolationAttempt in the constructor.
    /// </summary>
    private void OnSsidExtensionViolation()
    {
        // The prompt appears only while restartPromptAcknowledged is false. The flag takes whatever
        // ShowMessage returns, so a false result lets the next violation prompt again.
        if (!this.restartPromptAcknowledged)
        {
            this.restartPromptAcknowledged = MainForm.GetInstance().ShowMessage(Resources.SettingsPanel_SettingsPanel_A_restart_is_needed_to_apply_your_firewall_change, null);
        }
    }

    /// <summary>
    /// Off the UI thread this does not rerun itself; it posts ReloadInterfaces instead, and it
    /// drops the request silently when there is no handle yet or the control is disposed. On the UI
    /// thread an exception in any step is logged, and the steps after it are skipped.
    /// </summary>
    internal void RefreshSettings()
    {
        if (base.InvokeRequired)
        {
            if (base.IsHandleCreated && !base.IsDisposed)
            {
                base.BeginInvoke(new SettingsPanel.RefreshDelegate2(this.ReloadInterfaces));
            }
            return;
        }
        try
        {
            this.ApplyTheme();
            this.ApplySsidExtension();
            // Clearing before AddInternetItems keeps repeated refreshes from stacking duplicate
            // entries in the Internet list.
            this.internetComboBox.Items.Clear();
            this.AddInternetItems();
            this.UpdateControlVisibility();
            this.RefreshFromSettings();
        }
        catch (Exception ex)
        {
            SettingsPanel.log.Error("ShowCustomColors(): Exception caught: ", ex);
        }
    }

    /// <summary>
    /// In design mode no theme is fetched, so the designer never calls ThemeProvider. A null theme
    /// at run time leaves every color as it was.
    /// </summary>
    private void ApplyTheme()
    {
        IxledorTheme.HotspotTheme.Theme theme = base.DesignMode ? null : ThemeProvider.GetTheme();
        if (theme != null)
        {
            this.shareOverLabel.ForeColor = theme.ColorFontDark;
            this.ssidTextBox.BorderColor = theme.ColorSettingBorder;
            this.passwordTextBox.BorderColor = theme.ColorSettingBorder;
            this.internetComboBox.BorderColor = theme.ColorSettingBorder;
            this.shareOverComboBox.BorderColor = theme.ColorSettingBorder;
            this.serviceButton.BackColor = theme.ColorButton;
            this.serviceNotRunningLabel.ForeColor = theme.ColorFontDark;
            this.generatePasswordButton.BackColor = theme.ColorButton;
            this.generatePasswordButton.ForeColor = theme.ColorFontDark;
            this.growLabel.BackColor = theme.ColorBackLight;
            this.ssidTextBox.ForeColor = theme.ColorFontDark;
            // Both text boxes get a white background whatever the theme says, with only the font
            // color taken from it.
            this.ssidTextBox.BackColor = Color.White;
            this.passwordTextBox.ForeColor = theme.ColorFontDark;
            this.passwordTextBox.BackColor = Color.White;
            // Only these three mode check boxes get the themed flat style. The firewall check
            // boxes keep their own colors.
            this.ApplyCheckBoxTheme(theme, this.disabledCheckBox);
            this.ApplyCheckBoxTheme(theme, this.autoCheckBox);
            this.ApplyCheckBoxTheme(theme, this.ManualCheckBox);
        }
    }

    /// <summary>
    /// Sets both hover and pressed colors to ColorCheckButtonHoverBack, so pressing shows no extra
    /// change. A checked box uses ColorCheckButtonActiveBack instead.
    /// </summary>
    private void ApplyCheckBoxTheme(IxledorTheme.HotspotTheme.Theme theme, CheckBox ccCheckBox)
    {
        ccCheckBox.ForeColor = theme.ColorFontDark;
        ccCheckBox.BackColor = theme.ColorBackLight;
        ccCheckBox.FlatAppearance.BorderColor = theme.ColorCheckButtonBorder;
        ccCheckBox.FlatAppearance.MouseOverBackColor = theme.ColorCheckButtonHoverBack;
        ccCheckBox.FlatAppearance.MouseDownBackColor = theme.ColorCheckButtonHoverBack;
        ccCheckBox.FlatAppearance.CheckedBackColor = theme.ColorCheckButtonActiveBack;
    }

    private void OnSettingChanged(object sender, EventArgs eventArgs)
    {
        this.ApplyWirelessConfig();
    }

    /// <summary>
    /// Also called directly from OnPasswordLostFocus, so leaving the password box in hidden mode
    /// runs ApplyPassConfig as well.
    /// </summary>
    private void OnInterfaceChanged(object sender, EventArgs eventArgs)
    {
        this.ApplyPassConfig();
    }

    private void OnProfileChanged(object sender, EventArgs eventArgs)
    {
        this.ApplyShareOverConfig();
    }

    private void OnAccessModeChanged(object sender, EventArgs eventArgs)
    {
        this.ApplyInternetConfig();
    }

    /// <summary>
    /// A PasswordChar of '\0' makes the TextBox show plain text. In hidden mode a focused box stays
    /// readable, and masking waits for OnPasswordLostFocus.
    /// </summary>
    public void SetPasswordVisible(bool displayPassword)
    {
        if (displayPassword)
        {
            this.passwordTextBox.PasswordChar = Convert.ToChar(0);
            this.showPasswordButton.Text = Resources.NewUI_Hide;
            return;
        }
        this.showPasswordButton.Text = Resources.NewUI_Show;
        if (this.passwordTextBox.Focused)
        {
            this.passwordTextBox.PasswordChar = Convert.ToChar(0);
            return;
        }
        this.passwordTextBox.PasswordChar = '•';
    }

    /// <summary>
    /// The flipped option is saved before this panel and the main form are updated, so both read
    /// the new value through UIOptionsStore.
    /// </summary>
    private void TogglePasswordVisibility()
    {
        UIOptionsStore.GetOptions().showPassword = !UIOptionsStore.GetOptions().showPassword;
        UIOptionsStore.SaveCurrentOptions();
        this.SetPasswordVisible(UIOptionsStore.GetOptions().showPassword);
        MainForm.GetInstance().UpdatePasswordDisplay(UIOptionsStore.GetOptions().showPassword);
    }

    /// <summary>
    /// In hidden mode the password shows unmasked only while the box has focus. When showPassword
    /// is true nothing changes here.
    /// </summary>
    private void OnPasswordGotFocus(object sender, EventArgs eventArgs)
    {
        if (!UIOptionsStore.GetOptions().showPassword)
        {
            this.passwordTextBox.PasswordChar = Convert.ToChar(0);
        }
    }

    /// <summary>
    /// Masking and the ApplyPassConfig call happen only in hidden mode. With showPassword on,
    /// leaving the box triggers neither.
    /// </summary>
    private void OnPasswordLostFocus(object sender, EventArgs eventArgs)
    {
        if (!UIOptionsStore.GetOptions().showPassword)
        {
            this.passwordTextBox.PasswordChar = '•';
            this.OnInterfaceChanged(sender, eventArgs);
        }
    }

    /// <summary>
    /// Runs only while the service state is Enabled, Update or Paused, and needs a non-null
    /// hotspotSettings snapshot. Each comparison below sits in its own try block, so one failing
    /// read is logged and the rest still run. Any single difference sets changed.
    /// </summary>
    private void CheckSettingsChanged()
    {
        if (MainForm.GetInstance().GetServiceState() != MainForm.ServiceState.Enabled && MainForm.GetInstance().GetServiceState() != MainForm.ServiceState.Update && MainForm.GetInstance().GetServiceState() != MainForm.ServiceState.Paused)
        {
            return;
        }
        bool changed = false;
        if (this.hotspotSettings == null)
        {
            SettingsPanel.log.Info("settingsModifiedApply failed to capture original hotspot settings");
            return;
        }
        // SSID and password are compared only when ManualCheckBox is checked. Because
        // string.Equals with a null argument returns false, a null stored SSID or password always
        // counts as a change.
        if (this.ManualCheckBox.Checked)
        {
            try
            {
                if (!this.ssidTextBox.Text.Equals(this.hotspotSettings.ssid))
                {
                    changed = true;
                }
            }
            catch (Exception ex)
            {
                SettingsPanel.log.Error("SSID settings couldn't be retrieved", ex);
            }
            try
            {
                if (!this.passwordTextBox.Text.Equals(this.hotspotSettings.password))
                {
                    changed = true;
                }
            }
            catch (Exception ex2)
            {
                SettingsPanel.log.Error("Password settings couldn't be retrieved", ex2);
            }
        }
        // In the autoCheckBox mode the selected share-over interface is compared by GUID through
        // Comparators.CompareGuidStrings. An item whose Tag is not InterfaceData, or no selection
        // at all, never counts as a change.
        if (this.autoCheckBox.Checked)
        {
            try
            {
                if (this.shareOverComboBox.SelectedItem != null)
                {
                    ImagedComboBoxItem selectedItem = this.shareOverComboBox.SelectedItem;
                    if (selectedItem.Tag is IxledorNOWServiceClient.InterfaceData)
                    {
                        InterfaceData interfaceData = (IxledorNOWServiceClient.InterfaceData)selectedItem.Tag;
                        if (!Comparators.CompareGuidStrings(interfaceData.Guid, this.hotspotSettings.currentAPGuid))
                        {
                            changed = true;
                        }
                    }
                }
            }
            catch (Exception ex3)
            {
                SettingsPanel.log.Error("Interface settings couldn't be retrieved", ex3);
            }
        }
        try
        {
            // Each check box maps to one stored mode: autoCheckBox to NAT_LAN, ManualCheckBox to
            // NAT_WLAN, disabledCheckBox to REPEATER. For example, ManualCheckBox checked with a
            // stored mode of NAT_LAN sets changed.
            if ((this.autoCheckBox.Checked && this.hotspotSettings.currentAPMode.mode != IxledorNOWServiceClient.SharingType.NAT_LAN) || (this.ManualCheckBox.Checked && this.hotspotSettings.currentAPMode.mode != IxledorNOWServiceClient.SharingType.NAT_WLAN) || (this.disabledCheckBox.Checked && this.hotspotSettings.currentAPMode.mode != IxledorNOWServiceClient.SharingType.REPEATER))
            {
                changed = true;
            }
        }
        catch (Exception ex4)
        {
            SettingsPanel.log.Error("accessType settings couldn't be retrieved", ex4);
        }
        try
        {
            // Bridged is derived from the selected profile name. Bridge with bridged false, or
            // Routed with bridged true, counts as a change. Any other name counts as neither.
            if ((this.GetSelectedProfileName().Equals(SettingsPanel.BridgeAdapterName) && !this.hotspotSettings.bridged) || (this.GetSelectedProfileName().Equals(SettingsPanel.HotspotAdapterName) && this.hotspotSettings.bridged))
            {
                changed = true;
            }
        }
        catch (Exception ex5)
        {
            SettingsPanel.log.Error("Bridged/Routed settings couldn't be retrieved", ex5);
        }
        try
        {
            // A string Tag is a sentinel, either the Automatic or the Disabled resource text, and
            // is compared with internetGuid holding that same text. Other string tags are ignored.
            // An InterfaceData tag compares its Guid with plain string Equals, which, unlike the
            // share-over check above, is case-sensitive.
            if (this.ManualCheckBox.Checked || this.autoCheckBox.Checked)
            {
                if (this.internetComboBox.SelectedItem != null)
                {
                    ImagedComboBoxItem internetItem = this.internetComboBox.SelectedItem;
                    if (internetItem.Tag is string)
                    {
                        string tagText;
                        if ((tagText = (internetItem.Tag as string)) != null)
                        {
                            if (!(tagText == Resources.SettingsPanel_SettingsStart_Automatic))
                            {
                                if (tagText == Resources.SettingsPanel_SettingsStart_Disabled)
                                {
                                    if (!this.hotspotSettings.internetGuid.Equals(Resources.SettingsPanel_SettingsStart_Disabled))
                                    {
                                        changed = true;
                                    }
                                }
                            }
                            else if (!this.hotspotSettings.internetGuid.Equals(Resources.SettingsPanel_SettingsStart_Automatic))
                            {
                                changed = true;
                            }
                        }
                    }
                    else if (internetItem.Tag is IxledorNOWServiceClient.InterfaceData)
                    {
                        InterfaceData interfaceData2 = (IxledorNOWServiceClient.InterfaceData)internetItem.Tag;
                        if (!interfaceData2.Guid.Equals(this.hotspotSettings.internetGuid))
                        {
                            changed = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex6)
        {
            SettingsPanel.log.Error("internetGuid settings couldn't be retrieved", ex6);
        }
        try
        {
            // Only when disabledCheckBox is checked and the selected item carries a saved profile:
            // its profileName is compared with repeatedProfile.
            if (this.disabledCheckBox.Checked && this.repeaterComboBox.SelectedItem != null)
            {
                ImagedComboBoxItem repeaterItem = this.repeaterComboBox.SelectedItem;
                if (repeaterItem.Tag is IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile)
                {
                    IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile windowsSavedProfilesClonableProfile = (IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile)repeaterItem.Tag;
                    if (!windowsSavedProfilesClonableProfile.profileName.Equals(this.hotspotSettings.repeatedProfile))
                    {
                        changed = true;
                    }
                }
            }
        }
        catch (Exception ex7)
        {
            SettingsPanel.log.Error("profileName settings couldn't be retrieved", ex7);
        }
        // Any difference puts the main form into Update and stops here.
        if (changed)
        {
            MainForm.GetInstance().SetServiceState(MainForm.ServiceState.Update);
            return;
        }
        // With no differences the state is rebuilt from the live sharing status: SHARING gives
        // Enabled and PAUSED gives Paused. Any other status goes to OnSharingStatusChanged.
        // Reverting every edit therefore leaves Update again.
        switch (MainForm.GetInstance().GetCurrentSharingStatus())
        {
        case IxledorNOWServiceClient.SharingStatus.SHARING:
            MainForm.GetInstance().SetServiceState(MainForm.ServiceState.Enabled);
            return;
        case IxledorNOWServiceClient.SharingStatus.PAUSED:
            MainForm.GetInstance().SetServiceState(MainForm.ServiceState.Paused);
            return;
        default:
            MainForm.GetInstance().OnSharingStatusChanged(MainForm.GetInstance().GetCurrentSharingStatus());
            return;
        }
    }

    /// <summary>
    /// The comparison is with the full label, so text that has the pro-feature suffix matches only
    /// while AutomaticLabelText also adds it.
    /// </summary>
    private bool IsAutomaticText(string text)
    {
        return !string.IsNullOrWhiteSpace(text) && text.Equals(this.AutomaticLabelText());
    }

    /// <summary>
    /// Lowercases the text and checks for a substring. Null, empty or whitespace text gives false.
    /// </summary>
    private bool ContainsMarkerA(string text)
    {
        return !string.IsNullOrWhiteSpace(text) && text.ToLower().Contains("onnectify");
    }

    /// <summary>
    /// Same pattern as ContainsMarkerA, with a different substring. Null, empty or whitespace text
    /// gives false.
    /// </summary>
    private bool ContainsMarkerB(string text)
    {
        return !string.IsNullOrWhiteSpace(text) && text.ToLower().Contains("ified");
    }

    private bool IsAnyMarker(string text)
    {
        return this.ContainsMarkerA(text) || this.ContainsMarkerB(text);
    }

    /// <summary>
    /// Exact, case-sensitive match against Resources.Connect_Wi_Fi. Null or whitespace text gives
    /// false.
    /// </summary>
    private bool IsKnownName(string text)
    {
        return !string.IsNullOrWhiteSpace(text) && text.Equals(Resources.Connect_Wi_Fi);
    }

    /// <summary>
    /// Loads the catalog from resources on every call and evaluates the first filter whose Order is
    /// 2 against the catalog itself. If no such filter exists, allowed stays false and the label
    /// becomes the Automatic text, a space, then the main form's pro-feature message.
    /// </summary>
    private string AutomaticLabelText()
    {
        ProductCatalog catalog = ProductCatalog.LoadFromResource();
        int order = 2;
        bool allowed = false;
        ProductBase product = catalog;
        foreach (PrioritizedFilter filter in product.Products)
        {
            if (filter.Order == order)
            {
                allowed = filter.Filter(product);
                break;
            }
        }
        if (allowed)
        {
            return Resources.SettingsPanel_getLabelAutomatic_Automatic;
        }
        return Resources.SettingsPanel_getLabelAutomatic_Automatic + " " + MainForm.GetProFeatureMessage();
    }

    /// <summary>
    /// Built from the same resources as the ProfileComboBox items, so string comparisons between
    /// the two line up.
    /// </summary>
    internal static string HotspotAdapterName = Resources.SettingsPanel_ACCESS_ROUTED_Routed;
    internal static string BridgeAdapterName = Resources.SettingsPanel_ACCESS_BRIDGED_Bridged;
    public static bool NdisFilterRequired = false;
    private static readonly ILog log = LogManager.GetLogger(typeof(SettingsPanel));
    /// <summary>
    /// Snapshot of the applied hotspot configuration that CheckSettingsChanged compares against.
    /// While it is null that check logs and returns without changing the service state.
    /// </summary>
    private IxledorNOWServiceClient.HotspotSettings hotspotSettings;
    private IxledorNOWServiceClient.InterfaceData[] interfaceList;
    private IxledorNOWServiceClient.WindowsSavedProfilesClonableProfile[] savedProfiles;
    /// <summary>
    /// Set from the ShowMessage result in OnSsidExtensionViolation; once true, later SSID extension
    /// violations show no prompt.
    /// </summary>
    private bool restartPromptAcknowledged;
    private uint retryCount;
    private int imageCount;
    /// <summary>
    /// Pairs a string with an image.
    /// </summary>
    private List<Tuple<string, Image>> imageEntries = new List<Tuple<string, Image>>();
    /// <summary>
    /// Created only on Windows 8 or later, and null otherwise.
    /// </summary>
    private EmojiKeyboard emojiKeyboard;
    private IContainer components;
    private TableLayoutPanel serviceStatusLayout;
    private TableLayoutPanel layoutPanel;
    private ToolTip toolTip;
    private ImageList statusImageList;
    private SelectablePanel focusPanel;
    private Label serviceNotRunningLabel;
    internal Button serviceButton;
    private TableLayoutPanel interfaceLayout;
    private TableLayoutPanel adapterPanel;
    internal ImagedComboBox internetComboBox;
    private FlowLayoutPanel interfaceErrorPanel;
    private ErrorBox interfaceErrorBox;
    private Label interfaceLabel;
    private FlowLayoutPanel internetErrorPanel;
    private ErrorBox internetErrorBox;
    private Label internetLabel;
    private TableLayoutPanel internetLayout;
    private Label internetToShareLabel;
    private Label helpPickLabel;
    private TableLayoutPanel bridgePanel;
    private TableLayoutPanel passwordRowLayout;
    internal ExtensionedTextBox passwordTextBox;
    private Button showPasswordButton;
    private FlowLayoutPanel passwordErrorPanel;
    private ErrorBox passwordErrorBox;
    private Label passwordLabel;
    private TableLayoutPanel generateLayout;
    private Label passwordCaption;
    private Button generatePasswordButton;
    private TableLayoutPanel nameLayout;
    public PictureButton HelpButton;
    internal ExtensionedTextBox ssidTextBox;
    private FlowLayoutPanel ssidErrorPanel;
    private ErrorBox ssidErrorBox;
    private Label ssidLabel;
    private FlowLayoutPanel shareErrorPanel;
    private ErrorBox shareErrorBox;
    private Label shareLabel;
    private Label hotspotNameLabel;
    private TableLayoutPanel directPanel;
    internal ImagedComboBox shareOverComboBox;
    private FlowLayoutPanel repeaterErrorPanel;
    private ErrorBox repeaterErrorBox;
    private Label repeaterLabel;
    private FlowLayoutPanel wifiErrorPanel;
    private ErrorBox wifiErrorBox;
    private Label wifiLabel;
    private Label shareOverLabel;
    private TableLayoutPanel firewallLayout;
    private Label firewallLabel;
    public DisablableCheckBox ClientsCheckBox;
    public DisablableCheckBox NameCheckBox;
    public DisablableCheckBox PasswordCheckBox;
    public PictureButton EditButton;
    public PictureButton ResetButton;
    private CheckBox autoCheckBox;
    private FlowLayoutPanel wiredErrorPanel;
    private ErrorBox errorBox;
    private Label wiredLabel;
    internal CheckBox ManualCheckBox;
    private GrowLabel growLabel;
    private Label createHotspotLabel;
    private FlowLayoutPanel hotspotErrorPanel;
    private ErrorBox hotspotErrorBox;
    private Label hotspotLabel;
    private FlowLayoutPanel accessErrorPanel;
    private ErrorBox accessErrorBox;
    private Label accessLabel;
    private CheckBox disabledCheckBox;
    private TableLayoutPanel disabledPanel;
    internal ImagedComboBox repeaterComboBox;
    private FlowLayoutPanel repeaterProfileErrorPanel;
    private ErrorBox repeaterProfileErrorBox;
    private Label repeaterProfileLabel;
    private FlowLayoutPanel accessModeErrorPanel;
    private ErrorBox accessModeErrorBox;
    private Label accessModeLabel;
    private Label repeatNetworkLabel;
    private TableLayoutPanel repeatNetworkLayout;
    private FlowLayoutPanel repeatNetErrorPanel;
    private ErrorBox repeatNetErrorBox;
    private Label repeatNetLabel;
    private FlowLayoutPanel bridgeErrorPanel;
    private ErrorBox bridgeErrorBox;
    private Label bridgeLabel;
    internal ImagedComboBox ProfileComboBox;
    public PictureButton InfoButton;
    private Label bridgedLabel;
    private Button emojiButton;
    private bool mobileWarningShown;
    private bool pendingSave;
    private bool suppressEvents;
    private bool uiReady;
    /// <summary>
    /// Static, so every SettingsPanel instance draws from the one sequence created when the type
    /// initializes.
    /// </summary>
    private static Random random = new Random();
}
