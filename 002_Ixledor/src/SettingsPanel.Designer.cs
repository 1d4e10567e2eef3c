using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ixledor.UiElements;

sealed partial class SettingsPanel : UserControl {
    /// <summary>
    /// Builds the whole control tree. Layout is suspended first, every property and handler is set,
    /// and layout resumes at the end so that no container lays out while its children are
    /// half-configured. Any control added later needs a matching SuspendLayout or BeginInit call
    /// above and a matching ResumeLayout or EndInit call below.
    /// </summary>
    void InitializeComponent () {
        // The ImageList and ToolTip are created with this container, so disposing the container
        // disposes them as well.
        components = new Container();
        serviceStatusLayout = new TableLayoutPanel();
        serviceButton = new Button();
        focusPanel = new SelectablePanel();
        serviceNotRunningLabel = new Label();
        layoutPanel = new TableLayoutPanel();
        disabledPanel = new TableLayoutPanel();
        repeaterComboBox = new ImagedComboBox();
        statusImageList = new ImageList(components);
        repeaterProfileErrorPanel = new FlowLayoutPanel();
        repeaterProfileErrorBox = new ErrorBox();
        repeaterProfileLabel = new Label();
        accessModeErrorPanel = new FlowLayoutPanel();
        accessModeErrorBox = new ErrorBox();
        accessModeLabel = new Label();
        repeatNetworkLabel = new Label();
        firewallLayout = new TableLayoutPanel();
        firewallLabel = new Label();
        ClientsCheckBox = new DisablableCheckBox();
        NameCheckBox = new DisablableCheckBox();
        PasswordCheckBox = new DisablableCheckBox();
        EditButton = new PictureButton();
        ResetButton = new PictureButton();
        wiredErrorPanel = new FlowLayoutPanel();
        errorBox = new ErrorBox();
        wiredLabel = new Label();
        interfaceLayout = new TableLayoutPanel();
        disabledCheckBox = new CheckBox();
        createHotspotLabel = new Label();
        autoCheckBox = new CheckBox();
        ManualCheckBox = new CheckBox();
        adapterPanel = new TableLayoutPanel();
        internetComboBox = new ImagedComboBox();
        interfaceErrorPanel = new FlowLayoutPanel();
        interfaceErrorBox = new ErrorBox();
        interfaceLabel = new Label();
        internetErrorPanel = new FlowLayoutPanel();
        internetErrorBox = new ErrorBox();
        internetLabel = new Label();
        internetLayout = new TableLayoutPanel();
        internetToShareLabel = new Label();
        helpPickLabel = new Label();
        repeatNetworkLayout = new TableLayoutPanel();
        repeatNetErrorPanel = new FlowLayoutPanel();
        repeatNetErrorBox = new ErrorBox();
        repeatNetLabel = new Label();
        bridgeErrorPanel = new FlowLayoutPanel();
        bridgeErrorBox = new ErrorBox();
        bridgeLabel = new Label();
        ProfileComboBox = new ImagedComboBox();
        InfoButton = new PictureButton();
        bridgedLabel = new Label();
        bridgePanel = new TableLayoutPanel();
        hotspotErrorPanel = new FlowLayoutPanel();
        hotspotErrorBox = new ErrorBox();
        hotspotLabel = new Label();
        accessErrorPanel = new FlowLayoutPanel();
        accessErrorBox = new ErrorBox();
        accessLabel = new Label();
        passwordRowLayout = new TableLayoutPanel();
        passwordTextBox = new ExtensionedTextBox();
        showPasswordButton = new Button();
        passwordErrorPanel = new FlowLayoutPanel();
        passwordErrorBox = new ErrorBox();
        passwordLabel = new Label();
        generateLayout = new TableLayoutPanel();
        passwordCaption = new Label();
        generatePasswordButton = new Button();
        nameLayout = new TableLayoutPanel();
        ssidTextBox = new ExtensionedTextBox();
        emojiButton = new Button();
        HelpButton = new PictureButton();
        ssidErrorPanel = new FlowLayoutPanel();
        ssidErrorBox = new ErrorBox();
        ssidLabel = new Label();
        shareErrorPanel = new FlowLayoutPanel();
        shareErrorBox = new ErrorBox();
        shareLabel = new Label();
        hotspotNameLabel = new Label();
        directPanel = new TableLayoutPanel();
        shareOverComboBox = new ImagedComboBox();
        repeaterErrorPanel = new FlowLayoutPanel();
        repeaterErrorBox = new ErrorBox();
        repeaterLabel = new Label();
        wifiErrorPanel = new FlowLayoutPanel();
        wifiErrorBox = new ErrorBox();
        wifiLabel = new Label();
        shareOverLabel = new Label();
        growLabel = new GrowLabel();
        toolTip = new ToolTip(components);
        // Each container's layout is held off until the matching ResumeLayout call further down.
        // Each ISupportInitialize box defers its setup until EndInit. Every call here needs its
        // pair below.
        serviceStatusLayout.SuspendLayout();
        focusPanel.SuspendLayout();
        layoutPanel.SuspendLayout();
        disabledPanel.SuspendLayout();
        repeaterProfileErrorPanel.SuspendLayout();
        ((ISupportInitialize)repeaterProfileErrorBox).BeginInit();
        accessModeErrorPanel.SuspendLayout();
        ((ISupportInitialize)accessModeErrorBox).BeginInit();
        firewallLayout.SuspendLayout();
        ((ISupportInitialize)EditButton).BeginInit();
        ((ISupportInitialize)ResetButton).BeginInit();
        wiredErrorPanel.SuspendLayout();
        ((ISupportInitialize)errorBox).BeginInit();
        interfaceLayout.SuspendLayout();
        adapterPanel.SuspendLayout();
        interfaceErrorPanel.SuspendLayout();
        ((ISupportInitialize)interfaceErrorBox).BeginInit();
        internetErrorPanel.SuspendLayout();
        ((ISupportInitialize)internetErrorBox).BeginInit();
        internetLayout.SuspendLayout();
        repeatNetworkLayout.SuspendLayout();
        repeatNetErrorPanel.SuspendLayout();
        ((ISupportInitialize)repeatNetErrorBox).BeginInit();
        bridgeErrorPanel.SuspendLayout();
        ((ISupportInitialize)bridgeErrorBox).BeginInit();
        ((ISupportInitialize)InfoButton).BeginInit();
        bridgePanel.SuspendLayout();
        hotspotErrorPanel.SuspendLayout();
        ((ISupportInitialize)hotspotErrorBox).BeginInit();
        accessErrorPanel.SuspendLayout();
        ((ISupportInitialize)accessErrorBox).BeginInit();
        passwordRowLayout.SuspendLayout();
        passwordErrorPanel.SuspendLayout();
        ((ISupportInitialize)passwordErrorBox).BeginInit();
        generateLayout.SuspendLayout();
        nameLayout.SuspendLayout();
        ((ISupportInitialize)HelpButton).BeginInit();
        ssidErrorPanel.SuspendLayout();
        ((ISupportInitialize)ssidErrorBox).BeginInit();
        shareErrorPanel.SuspendLayout();
        ((ISupportInitialize)shareErrorBox).BeginInit();
        directPanel.SuspendLayout();
        repeaterErrorPanel.SuspendLayout();
        ((ISupportInitialize)repeaterErrorBox).BeginInit();
        wifiErrorPanel.SuspendLayout();
        ((ISupportInitialize)wifiErrorBox).BeginInit();
        SuspendLayout();
        // serviceStatusLayout
        serviceStatusLayout.ColumnCount = 2;
        // Both children span the two columns, so the 50/50 split only matters if something is
        // later placed in a single column.
        serviceStatusLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        serviceStatusLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        serviceStatusLayout.Controls.Add(serviceButton, 0, 1);
        serviceStatusLayout.Controls.Add(focusPanel, 0, 0);
        serviceStatusLayout.Dock = DockStyle.Fill;
        serviceStatusLayout.Location = new Point(0, 0);
        serviceStatusLayout.Margin = new Padding(6);
        // Every control Name is fetched at runtime from StringLookup. Code that looks up a control
        // by Name must use the same lookup, not a literal.
        serviceStatusLayout.Name = StringLookup.cla(1249655714);
        serviceStatusLayout.RowCount = 2;
        // Row 0 takes all the remaining height and row 1 sizes to the button, so the button stays
        // pinned under the scrolling panel whatever the control's height.
        serviceStatusLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        serviceStatusLayout.RowStyles.Add(new RowStyle());
        serviceStatusLayout.Size = new Size(596, 796);
        serviceStatusLayout.TabIndex = 0;
        // serviceButton
        serviceButton.BackColor = SystemColors.ButtonFace;
        // The button spans both columns, so its Dock and margins work across the full width.
        serviceStatusLayout.SetColumnSpan(serviceButton, 2);
        serviceButton.Dock = DockStyle.Bottom;
        serviceButton.ForeColor = SystemColors.ControlText;
        serviceButton.Location = new Point(100, 732);
        // The side margins of 100 centre the button. 596 minus 100 minus 100 gives the 396 width.
        // The y of 732 is 6 plus 714 plus 6 for the panel row, plus the button's own top margin of
        // 6.
        serviceButton.Margin = new Padding(100, 6, 100, 6);
        serviceButton.Name = StringLookup.cla(1249671719);
        serviceButton.Size = new Size(396, 58);
        serviceButton.TabIndex = 1;
        serviceButton.Text = StringLookup.cla(1249671735);
        serviceButton.UseVisualStyleBackColor = false;
        serviceButton.Click += new EventHandler(StartButtonClick);
        // focusPanel
        focusPanel.AutoScroll = true;
        serviceStatusLayout.SetColumnSpan(focusPanel, 2);
        focusPanel.Controls.Add(serviceNotRunningLabel);
        // The add order is deliberate. Docked controls are laid out in reverse z-order, and
        // Controls.Add appends each control at the back. So layoutPanel, added last, docks first
        // at the very top, and serviceNotRunningLabel docks under it at y 1332, which is
        // layoutPanel's height. Swapping these two adds puts the label above the settings.
        focusPanel.Controls.Add(layoutPanel);
        focusPanel.Dock = DockStyle.Fill;
        focusPanel.Location = new Point(6, 6);
        focusPanel.Margin = new Padding(6);
        focusPanel.Name = StringLookup.cla(1249671690);
        // The panel height follows from the outer grid. 796 total, minus 12 for its own top and
        // bottom margins, minus the button row (58 plus 6 plus 6 = 70), leaves 714. The width is
        // 596 minus 12 = 584.
        focusPanel.Size = new Size(584, 714);
        focusPanel.TabIndex = 0;
        focusPanel.TabStop = true;
        // MouseEnter does not bubble from child to parent. That is why the same handler is
        // attached separately to focusPanel, layoutPanel, every combo box and both text boxes. A
        // new input control needs its own hookup to take part.
        focusPanel.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // serviceNotRunningLabel
        serviceNotRunningLabel.Dock = DockStyle.Top;
        serviceNotRunningLabel.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        serviceNotRunningLabel.Location = new Point(0, 1332);
        serviceNotRunningLabel.Margin = new Padding(6, 0, 6, 0);
        // Keeps the notice at least 96 high so its text is not clipped when shown. It starts
        // hidden.
        serviceNotRunningLabel.MinimumSize = new Size(0, 96);
        serviceNotRunningLabel.Name = StringLookup.cla(1249671707);
        serviceNotRunningLabel.Size = new Size(550, 96);
        serviceNotRunningLabel.TabIndex = 10;
        serviceNotRunningLabel.Text = StringLookup.cla(1249671662);
        serviceNotRunningLabel.Visible = false;
        // layoutPanel
        layoutPanel.AutoSize = true;
        layoutPanel.BackColor = SystemColors.ControlLightLight;
        layoutPanel.ColumnCount = 1;
        layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        // The order of these Add calls does not decide the stacking; the row argument does. Top to
        // bottom the rows are: mode buttons, the wired status row, growLabel, adapterPanel,
        // bridgePanel, directPanel, disabledPanel, firewallLayout.
        layoutPanel.Controls.Add(disabledPanel, 0, 6);
        layoutPanel.Controls.Add(firewallLayout, 0, 7);
        layoutPanel.Controls.Add(wiredErrorPanel, 0, 1);
        // Because of the panel's top padding of 6, this row starts at y 6. Its height of 125 puts
        // wiredErrorPanel at 6 plus 125 = 131.
        layoutPanel.Controls.Add(interfaceLayout, 0, 0);
        layoutPanel.Controls.Add(adapterPanel, 0, 3);
        layoutPanel.Controls.Add(bridgePanel, 0, 4);
        layoutPanel.Controls.Add(directPanel, 0, 5);
        layoutPanel.Controls.Add(growLabel, 0, 2);
        layoutPanel.Dock = DockStyle.Top;
        layoutPanel.Location = new Point(0, 0);
        layoutPanel.Margin = new Padding(6, 0, 6, 0);
        layoutPanel.Name = StringLookup.cla(1249671563);
        // The top padding of 6 is why the first row starts at y 6 and not 0.
        layoutPanel.Padding = new Padding(0, 6, 0, 0);
        // The eight auto-size RowStyles must cover rows 0 to 7 used above. A row added without its
        // own style falls back to the panel's default behaviour.
        layoutPanel.RowCount = 8;
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.RowStyles.Add(new RowStyle());
        layoutPanel.Size = new Size(550, 1332);
        layoutPanel.TabIndex = 0;
        layoutPanel.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // disabledPanel
        disabledPanel.AutoSize = true;
        disabledPanel.ColumnCount = 1;
        disabledPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        // Rows run heading (32), two status rows (31 each), then the combo box. The combo box
        // therefore sits at 32 plus 31 plus 31 plus its 6 top margin = 100.
        disabledPanel.Controls.Add(repeaterComboBox, 0, 3);
        disabledPanel.Controls.Add(repeaterProfileErrorPanel, 0, 2);
        disabledPanel.Controls.Add(accessModeErrorPanel, 0, 1);
        disabledPanel.Controls.Add(repeatNetworkLabel, 0, 0);
        disabledPanel.Dock = DockStyle.Top;
        disabledPanel.Location = new Point(0, 1028);
        // The bottom margin of 10 is the same gap that adapterPanel, bridgePanel and directPanel
        // leave below themselves.
        disabledPanel.Margin = new Padding(0, 0, 0, 10);
        disabledPanel.Name = StringLookup.cla(1249671583);
        disabledPanel.RowCount = 4;
        disabledPanel.RowStyles.Add(new RowStyle());
        disabledPanel.RowStyles.Add(new RowStyle());
        disabledPanel.RowStyles.Add(new RowStyle());
        disabledPanel.RowStyles.Add(new RowStyle());
        disabledPanel.Size = new Size(550, 148);
        disabledPanel.TabIndex = 29;
        // repeaterComboBox
        repeaterComboBox.BorderColor = Color.Black;
        repeaterComboBox.Dock = DockStyle.Fill;
        // OwnerDrawVariable means each item is measured and drawn by the control's own code, not
        // by Windows. DropDownList allows only picking from the list, never typed text.
        repeaterComboBox.DrawMode = DrawMode.OwnerDrawVariable;
        repeaterComboBox.DropDownHeight = 282;
        repeaterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        repeaterComboBox.FlatStyle = FlatStyle.Flat;
        repeaterComboBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        repeaterComboBox.FormattingEnabled = true;
        // With IntegralHeight off, the list keeps the exact DropDownHeight of 282 instead of being
        // trimmed to a whole number of items.
        repeaterComboBox.IntegralHeight = false;
        repeaterComboBox.Location = new Point(10, 100);
        repeaterComboBox.Margin = new Padding(10, 6, 10, 12);
        repeaterComboBox.MaxDropDownItems = 10;
        repeaterComboBox.Name = StringLookup.cla(1249671539);
        repeaterComboBox.Size = new Size(530, 36);
        repeaterComboBox.TabIndex = 20;
        // SelectedIndexChanged also fires when SelectedIndex or the item list is changed from
        // code. Any selection set while filling this box runs OnRefreshClicked.
        repeaterComboBox.SelectedIndexChanged += new EventHandler(OnRefreshClicked);
        repeaterComboBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // statusImageList
        statusImageList.ColorDepth = ColorDepth.Depth8Bit;
        statusImageList.ImageSize = new Size(16, 16);
        statusImageList.TransparentColor = Color.Transparent;
        // repeaterProfileErrorPanel
        repeaterProfileErrorPanel.AutoSize = true;
        // Each status row is a FlowLayoutPanel with the icon first and the text after it. The icon
        // is 32 wide with no margin and the label has a left margin of 6, so the text starts at x
        // 38. With empty text the panel is 32 plus 6 plus 0 plus 6 = 44 wide.
        repeaterProfileErrorPanel.Controls.Add(repeaterProfileErrorBox);
        repeaterProfileErrorPanel.Controls.Add(repeaterProfileLabel);
        repeaterProfileErrorPanel.Location = new Point(0, 63);
        repeaterProfileErrorPanel.Margin = new Padding(0);
        repeaterProfileErrorPanel.Name = StringLookup.cla(1249671495);
        repeaterProfileErrorPanel.Size = new Size(44, 31);
        repeaterProfileErrorPanel.TabIndex = 19;
        // repeaterProfileErrorBox
        repeaterProfileErrorBox.Anchor = AnchorStyles.Left;
        repeaterProfileErrorBox.Image = IconResources.aiw();
        repeaterProfileErrorBox.Location = new Point(0, 0);
        repeaterProfileErrorBox.Margin = new Padding(0);
        repeaterProfileErrorBox.Name = StringLookup.cla(1249671518);
        repeaterProfileErrorBox.Size = new Size(32, 31);
        repeaterProfileErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        repeaterProfileErrorBox.TabIndex = 4;
        repeaterProfileErrorBox.TabStop = false;
        // Every status icon starts hidden and every status label starts with no text. A status row
        // shows nothing until code sets both.
        repeaterProfileErrorBox.Visible = false;
        // repeaterProfileLabel
        repeaterProfileLabel.AutoSize = true;
        repeaterProfileLabel.Location = new Point(38, 0);
        repeaterProfileLabel.Margin = new Padding(6, 0, 6, 0);
        repeaterProfileLabel.Name = StringLookup.cla(1249671469);
        repeaterProfileLabel.Size = new Size(0, 25);
        repeaterProfileLabel.TabIndex = 5;
        // Several status labels share OnLabelLinkClicked. The handler gets the clicked label as
        // its sender.
        repeaterProfileLabel.Click += new EventHandler(OnLabelLinkClicked);
        // accessModeErrorPanel
        accessModeErrorPanel.AutoSize = true;
        accessModeErrorPanel.Controls.Add(accessModeErrorBox);
        accessModeErrorPanel.Controls.Add(accessModeLabel);
        accessModeErrorPanel.Location = new Point(0, 32);
        accessModeErrorPanel.Margin = new Padding(0);
        accessModeErrorPanel.Name = StringLookup.cla(1249671429);
        accessModeErrorPanel.Size = new Size(44, 31);
        accessModeErrorPanel.TabIndex = 18;
        // accessModeErrorBox
        accessModeErrorBox.Anchor = AnchorStyles.Left;
        accessModeErrorBox.Image = IconResources.aig();
        accessModeErrorBox.Location = new Point(0, 0);
        accessModeErrorBox.Margin = new Padding(0);
        accessModeErrorBox.Name = StringLookup.cla(1249671452);
        accessModeErrorBox.Size = new Size(32, 31);
        accessModeErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        accessModeErrorBox.TabIndex = 3;
        accessModeErrorBox.TabStop = false;
        accessModeErrorBox.Visible = false;
        // accessModeLabel
        accessModeLabel.AutoSize = true;
        // Throughout this page, rows whose icon comes from aig have red text, and rows whose icon
        // comes from aiw keep the default text colour. New status rows should follow the same
        // pairing.
        accessModeLabel.ForeColor = Color.Red;
        accessModeLabel.Location = new Point(38, 0);
        accessModeLabel.Margin = new Padding(6, 0, 6, 0);
        accessModeLabel.Name = StringLookup.cla(1249671408);
        accessModeLabel.Size = new Size(0, 25);
        accessModeLabel.TabIndex = 4;
        accessModeLabel.Click += new EventHandler(OnLabelLinkClicked);
        // repeatNetworkLabel
        repeatNetworkLabel.AutoSize = true;
        repeatNetworkLabel.Dock = DockStyle.Left;
        repeatNetworkLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold);
        repeatNetworkLabel.ForeColor = SystemColors.ControlText;
        repeatNetworkLabel.Location = new Point(6, 0);
        repeatNetworkLabel.Margin = new Padding(6, 0, 6, 0);
        repeatNetworkLabel.Name = StringLookup.cla(1249671369);
        repeatNetworkLabel.Size = new Size(331, 32);
        repeatNetworkLabel.TabIndex = 16;
        repeatNetworkLabel.Text = StringLookup.cla(1249671389);
        repeatNetworkLabel.TextAlign = ContentAlignment.MiddleLeft;
        // firewallLayout
        firewallLayout.AutoSize = true;
        firewallLayout.ColumnCount = 2;
        firewallLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        // Column 0 takes the space left after the fixed 72-wide column that holds the hidden
        // picture buttons.
        firewallLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 72f));
        firewallLayout.Controls.Add(firewallLabel, 0, 0);
        firewallLayout.Controls.Add(ClientsCheckBox, 0, 3);
        firewallLayout.Controls.Add(NameCheckBox, 0, 2);
        firewallLayout.Controls.Add(PasswordCheckBox, 0, 1);
        firewallLayout.Controls.Add(EditButton, 1, 1);
        firewallLayout.Controls.Add(ResetButton, 1, 2);
        firewallLayout.Dock = DockStyle.Top;
        // 1186 is disabledPanel's y of 1028, plus its height of 148, plus its bottom margin of 10.
        firewallLayout.Location = new Point(0, 1186);
        firewallLayout.Margin = new Padding(0);
        firewallLayout.Name = StringLookup.cla(1249671359);
        firewallLayout.RowCount = 3;
        firewallLayout.RowStyles.Add(new RowStyle());
        firewallLayout.RowStyles.Add(new RowStyle());
        // The fixed rows are 38 high: a 26-high check box plus its 6 and 6 margins. Row 1 is
        // auto-size and holds the 29-high PasswordCheckBox. The check boxes therefore land at y 35
        // (29 plus 6), 76 (29 plus 41 plus 6) and 114 (76 plus 32 plus 6).
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        firewallLayout.Size = new Size(550, 146);
        firewallLayout.TabIndex = 27;
        // firewallLabel
        firewallLabel.AutoSize = true;
        // The heading spans both columns so its text is not cut to the check box column.
        firewallLayout.SetColumnSpan(firewallLabel, 2);
        firewallLabel.Dock = DockStyle.Left;
        firewallLabel.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        firewallLabel.ForeColor = SystemColors.ControlText;
        firewallLabel.Location = new Point(6, 0);
        firewallLabel.Margin = new Padding(6, 0, 6, 0);
        firewallLabel.Name = StringLookup.cla(1249671315);
        firewallLabel.Size = new Size(103, 29);
        firewallLabel.TabIndex = 14;
        firewallLabel.Text = StringLookup.cla(1249655905);
        firewallLabel.TextAlign = ContentAlignment.MiddleLeft;
        // ClientsCheckBox
        ClientsCheckBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        ClientsCheckBox.AutoSize = true;
        ClientsCheckBox.Font = new Font(Fonts.DefaultFont, 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        ClientsCheckBox.ForeColor = Color.Black;
        ClientsCheckBox.Location = new Point(10, 114);
        ClientsCheckBox.Margin = new Padding(10, 6, 6, 6);
        ClientsCheckBox.Name = StringLookup.cla(1249671265);
        ClientsCheckBox.Size = new Size(462, 26);
        ClientsCheckBox.TabIndex = 1;
        ClientsCheckBox.Text = StringLookup.cla(1249671286);
        ClientsCheckBox.UseVisualStyleBackColor = true;
        // CheckStateChanged also fires when Checked or CheckState is set from code. Loading saved
        // state into these boxes therefore runs the forwarding handlers too.
        ClientsCheckBox.CheckStateChanged += new EventHandler(ForwardServiceEventThree);
        // NameCheckBox
        NameCheckBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        NameCheckBox.AutoSize = true;
        NameCheckBox.Font = new Font(Fonts.DefaultFont, 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        NameCheckBox.ForeColor = Color.Black;
        NameCheckBox.Location = new Point(10, 76);
        NameCheckBox.Margin = new Padding(10, 6, 6, 6);
        NameCheckBox.Name = StringLookup.cla(1249671246);
        NameCheckBox.Size = new Size(462, 26);
        NameCheckBox.TabIndex = 1;
        NameCheckBox.Text = StringLookup.cla(1249671210);
        NameCheckBox.UseVisualStyleBackColor = true;
        NameCheckBox.CheckStateChanged += new EventHandler(ForwardServiceEventTwo);
        // PasswordCheckBox
        PasswordCheckBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        PasswordCheckBox.AutoSize = true;
        PasswordCheckBox.Font = new Font(Fonts.DefaultFont, 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        PasswordCheckBox.ForeColor = Color.Black;
        PasswordCheckBox.Location = new Point(10, 35);
        PasswordCheckBox.Margin = new Padding(10, 6, 6, 6);
        PasswordCheckBox.Name = StringLookup.cla(1249671179);
        PasswordCheckBox.Size = new Size(462, 29);
        PasswordCheckBox.TabIndex = 0;
        PasswordCheckBox.Text = StringLookup.cla(1249658858);
        PasswordCheckBox.UseVisualStyleBackColor = true;
        PasswordCheckBox.CheckStateChanged += new EventHandler(ForwardServiceEventOne);
        // EditButton
        EditButton.ActiveImage = IconResources.GetButtonIcon();
        EditButton.Anchor = AnchorStyles.Right;
        EditButton.DisabledImage = null;
        EditButton.HoverImage = IconResources.GetButtonHoverIcon();
        EditButton.Image = IconResources.GetButtonIcon();
        EditButton.Location = new Point(484, 33);
        EditButton.Margin = new Padding(6, 2, 12, 2);
        EditButton.MaximumSize = new Size(64, 33);
        EditButton.MinimumSize = new Size(64, 33);
        EditButton.Name = StringLookup.cla(1249658822);
        EditButton.PressedImage = IconResources.GetButtonPressedIcon();
        EditButton.RestImage = IconResources.GetButtonIcon();
        EditButton.Size = new Size(64, 33);
        EditButton.SizeMode = PictureBoxSizeMode.Zoom;
        EditButton.TabIndex = 5;
        // Both TabStop off and Visible off. The button can be reached neither by keyboard nor by
        // mouse until code shows it.
        EditButton.TabStop = false;
        EditButton.UseNativeDraw = false;
        EditButton.Visible = false;
        EditButton.Click += new EventHandler(OnHelpLinkClick);
        // ResetButton
        ResetButton.ActiveImage = IconResources.GetButtonIcon();
        ResetButton.Anchor = AnchorStyles.Right;
        ResetButton.DisabledImage = null;
        ResetButton.HoverImage = IconResources.GetButtonHoverIcon();
        ResetButton.Image = IconResources.GetButtonIcon();
        ResetButton.Location = new Point(484, 72);
        ResetButton.Margin = new Padding(6, 2, 12, 2);
        ResetButton.MaximumSize = new Size(64, 33);
        ResetButton.MinimumSize = new Size(64, 33);
        ResetButton.Name = StringLookup.cla(1249658786);
        ResetButton.PressedImage = IconResources.GetButtonPressedIcon();
        ResetButton.RestImage = IconResources.GetButtonIcon();
        ResetButton.Size = new Size(64, 33);
        ResetButton.SizeMode = PictureBoxSizeMode.Zoom;
        ResetButton.TabIndex = 6;
        ResetButton.TabStop = false;
        ResetButton.UseNativeDraw = false;
        ResetButton.Visible = false;
        ResetButton.Click += new EventHandler(OnSupportLinkClick);
        // wiredErrorPanel
        wiredErrorPanel.Anchor = AnchorStyles.Left;
        wiredErrorPanel.AutoSize = true;
        wiredErrorPanel.Controls.Add(errorBox);
        wiredErrorPanel.Controls.Add(wiredLabel);
        wiredErrorPanel.Location = new Point(0, 131);
        wiredErrorPanel.Margin = new Padding(0);
        wiredErrorPanel.Name = StringLookup.cla(1249670132);
        wiredErrorPanel.Size = new Size(44, 31);
        wiredErrorPanel.TabIndex = 23;
        // errorBox
        errorBox.Anchor = AnchorStyles.Left;
        errorBox.Image = IconResources.aig();
        errorBox.Location = new Point(0, 0);
        errorBox.Margin = new Padding(0);
        errorBox.Name = StringLookup.cla(1249658814);
        errorBox.Size = new Size(32, 31);
        errorBox.SizeMode = PictureBoxSizeMode.Zoom;
        errorBox.TabIndex = 3;
        errorBox.TabStop = false;
        errorBox.Visible = false;
        // wiredLabel
        wiredLabel.AutoSize = true;
        wiredLabel.ForeColor = Color.Red;
        wiredLabel.Location = new Point(38, 0);
        wiredLabel.Margin = new Padding(6, 0, 6, 0);
        wiredLabel.Name = StringLookup.cla(1249658765);
        wiredLabel.Size = new Size(0, 25);
        wiredLabel.TabIndex = 4;
        wiredLabel.Click += new EventHandler(OnLabelLinkClicked);
        // interfaceLayout
        interfaceLayout.AutoSize = true;
        interfaceLayout.ColumnCount = 3;
        // Each column is a third of 550, which is 183.33. Minus the 6 plus 6 button margins that
        // leaves about 171.33. The three buttons round to 171, 171 and 172, and with the 36 of
        // margins they add back up to exactly 550.
        interfaceLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
        interfaceLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
        interfaceLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
        interfaceLayout.Controls.Add(disabledCheckBox, 2, 1);
        interfaceLayout.Controls.Add(createHotspotLabel, 0, 0);
        interfaceLayout.Controls.Add(autoCheckBox, 1, 1);
        interfaceLayout.Controls.Add(ManualCheckBox, 0, 1);
        interfaceLayout.Dock = DockStyle.Fill;
        interfaceLayout.Location = new Point(0, 6);
        interfaceLayout.Margin = new Padding(0, 0, 0, 10);
        interfaceLayout.Name = StringLookup.cla(1249658726);
        interfaceLayout.RowCount = 2;
        // Both rows are fixed, not auto-size. Row 1 is 75 for the buttons plus 6 plus 6 margin =
        // 87, and 38 plus 87 gives the 125 the layout reports. Taller button text is clipped
        // rather than growing the row.
        interfaceLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
        interfaceLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 87f));
        interfaceLayout.Size = new Size(550, 125);
        interfaceLayout.TabIndex = 22;
        // disabledCheckBox
        disabledCheckBox.Appearance = Appearance.Button;
        disabledCheckBox.AutoSize = true;
        disabledCheckBox.Dock = DockStyle.Fill;
        disabledCheckBox.FlatStyle = FlatStyle.Flat;
        // All three mode buttons share a 9-point bold font and centred text. Only the handlers
        // differ.
        disabledCheckBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        disabledCheckBox.ImageAlign = ContentAlignment.MiddleLeft;
        disabledCheckBox.Location = new Point(372, 44);
        disabledCheckBox.Margin = new Padding(6);
        disabledCheckBox.Name = StringLookup.cla(1249658743);
        disabledCheckBox.Size = new Size(172, 75);
        disabledCheckBox.TabIndex = 7;
        disabledCheckBox.Text = StringLookup.cla(1249658702);
        disabledCheckBox.TextAlign = ContentAlignment.MiddleCenter;
        disabledCheckBox.UseVisualStyleBackColor = true;
        // This button's handler is OnDisabledRadioClick. The other two use OnAutoRadioClick and
        // OnManualRadioClick.
        disabledCheckBox.Click += new EventHandler(OnDisabledRadioClick);
        // createHotspotLabel
        createHotspotLabel.AutoSize = true;
        interfaceLayout.SetColumnSpan(createHotspotLabel, 3);
        createHotspotLabel.Dock = DockStyle.Left;
        createHotspotLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        createHotspotLabel.ForeColor = SystemColors.ControlText;
        createHotspotLabel.Location = new Point(6, 6);
        createHotspotLabel.Margin = new Padding(6, 6, 6, 2);
        createHotspotLabel.Name = StringLookup.cla(1249658659);
        createHotspotLabel.Size = new Size(147, 30);
        createHotspotLabel.TabIndex = 6;
        createHotspotLabel.Text = StringLookup.cla(1249658675);
        createHotspotLabel.TextAlign = ContentAlignment.MiddleLeft;
        // autoCheckBox
        autoCheckBox.Appearance = Appearance.Button;
        autoCheckBox.AutoSize = true;
        autoCheckBox.Dock = DockStyle.Fill;
        autoCheckBox.FlatStyle = FlatStyle.Flat;
        autoCheckBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        autoCheckBox.ImageAlign = ContentAlignment.MiddleLeft;
        autoCheckBox.Location = new Point(189, 44);
        autoCheckBox.Margin = new Padding(6);
        autoCheckBox.Name = StringLookup.cla(1249658625);
        autoCheckBox.Size = new Size(171, 75);
        autoCheckBox.TabIndex = 3;
        autoCheckBox.Text = StringLookup.cla(1249658645);
        autoCheckBox.TextAlign = ContentAlignment.MiddleCenter;
        autoCheckBox.UseVisualStyleBackColor = true;
        autoCheckBox.Click += new EventHandler(OnAutoRadioClick);
        // ManualCheckBox
        ManualCheckBox.Appearance = Appearance.Button;
        ManualCheckBox.AutoSize = true;
        ManualCheckBox.Dock = DockStyle.Fill;
        ManualCheckBox.FlatStyle = FlatStyle.Flat;
        ManualCheckBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        ManualCheckBox.ImageAlign = ContentAlignment.MiddleLeft;
        ManualCheckBox.Location = new Point(6, 44);
        ManualCheckBox.Margin = new Padding(6);
        ManualCheckBox.Name = StringLookup.cla(1249658600);
        ManualCheckBox.Size = new Size(171, 75);
        ManualCheckBox.TabIndex = 2;
        ManualCheckBox.Text = StringLookup.cla(1249658563);
        ManualCheckBox.TextAlign = ContentAlignment.MiddleCenter;
        ManualCheckBox.UseVisualStyleBackColor = true;
        ManualCheckBox.Click += new EventHandler(OnManualRadioClick);
        // adapterPanel
        adapterPanel.AutoSize = true;
        adapterPanel.ColumnCount = 1;
        adapterPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        adapterPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
        // Rows run internetLayout (40), two status rows (31 each), the combo box, then
        // repeatNetworkLayout. That gives y 0, 40, 71, 108 (71 plus 31 plus 6) and 157 (108 plus
        // 36 plus 13 bottom margin).
        adapterPanel.Controls.Add(internetComboBox, 0, 3);
        adapterPanel.Controls.Add(interfaceErrorPanel, 0, 2);
        adapterPanel.Controls.Add(internetErrorPanel, 0, 1);
        adapterPanel.Controls.Add(internetLayout, 0, 0);
        adapterPanel.Controls.Add(repeatNetworkLayout, 0, 4);
        adapterPanel.Dock = DockStyle.Top;
        adapterPanel.Location = new Point(0, 193);
        adapterPanel.Margin = new Padding(0, 0, 0, 10);
        adapterPanel.Name = StringLookup.cla(1249658583);
        adapterPanel.RowCount = 5;
        adapterPanel.RowStyles.Add(new RowStyle());
        adapterPanel.RowStyles.Add(new RowStyle());
        adapterPanel.RowStyles.Add(new RowStyle());
        adapterPanel.RowStyles.Add(new RowStyle());
        adapterPanel.RowStyles.Add(new RowStyle());
        adapterPanel.Size = new Size(550, 306);
        adapterPanel.TabIndex = 24;
        // internetComboBox
        internetComboBox.BorderColor = Color.Black;
        internetComboBox.Dock = DockStyle.Fill;
        internetComboBox.DrawMode = DrawMode.OwnerDrawVariable;
        internetComboBox.DropDownHeight = 294;
        internetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        internetComboBox.FlatStyle = FlatStyle.Flat;
        internetComboBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        internetComboBox.FormattingEnabled = true;
        internetComboBox.IntegralHeight = false;
        internetComboBox.Location = new Point(10, 108);
        internetComboBox.Margin = new Padding(10, 6, 10, 13);
        internetComboBox.MaxDropDownItems = 10;
        internetComboBox.Name = StringLookup.cla(1249658539);
        internetComboBox.Size = new Size(530, 36);
        internetComboBox.TabIndex = 22;
        // This box's handler is OnAccessModeChanged, which runs on user picks and on selections
        // set from code alike.
        internetComboBox.SelectedIndexChanged += new EventHandler(OnAccessModeChanged);
        internetComboBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // interfaceErrorPanel
        interfaceErrorPanel.AutoSize = true;
        interfaceErrorPanel.Controls.Add(interfaceErrorBox);
        interfaceErrorPanel.Controls.Add(interfaceLabel);
        interfaceErrorPanel.Location = new Point(0, 71);
        interfaceErrorPanel.Margin = new Padding(0);
        interfaceErrorPanel.Name = StringLookup.cla(1249658558);
        interfaceErrorPanel.Size = new Size(44, 31);
        interfaceErrorPanel.TabIndex = 21;
        // interfaceErrorBox
        interfaceErrorBox.Anchor = AnchorStyles.Left;
        interfaceErrorBox.Image = IconResources.aiw();
        interfaceErrorBox.Location = new Point(0, 0);
        interfaceErrorBox.Margin = new Padding(0);
        interfaceErrorBox.Name = StringLookup.cla(1249658512);
        interfaceErrorBox.Size = new Size(32, 31);
        interfaceErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        interfaceErrorBox.TabIndex = 4;
        interfaceErrorBox.TabStop = false;
        interfaceErrorBox.Visible = false;
        // interfaceLabel
        interfaceLabel.AutoSize = true;
        interfaceLabel.Location = new Point(38, 0);
        interfaceLabel.Margin = new Padding(6, 0, 6, 0);
        interfaceLabel.Name = StringLookup.cla(1249658467);
        interfaceLabel.Size = new Size(0, 25);
        interfaceLabel.TabIndex = 5;
        interfaceLabel.Click += new EventHandler(OnLabelLinkClicked);
        // internetErrorPanel
        internetErrorPanel.AutoSize = true;
        internetErrorPanel.Controls.Add(internetErrorBox);
        internetErrorPanel.Controls.Add(internetLabel);
        internetErrorPanel.Location = new Point(0, 40);
        internetErrorPanel.Margin = new Padding(0);
        internetErrorPanel.Name = StringLookup.cla(1249658487);
        internetErrorPanel.Size = new Size(44, 31);
        internetErrorPanel.TabIndex = 20;
        // internetErrorBox
        internetErrorBox.Anchor = AnchorStyles.Left;
        internetErrorBox.Image = IconResources.aig();
        internetErrorBox.Location = new Point(0, 0);
        internetErrorBox.Margin = new Padding(0);
        internetErrorBox.Name = StringLookup.cla(1249658443);
        internetErrorBox.Size = new Size(32, 31);
        internetErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        internetErrorBox.TabIndex = 3;
        internetErrorBox.TabStop = false;
        internetErrorBox.Visible = false;
        // internetLabel
        internetLabel.AutoSize = true;
        internetLabel.ForeColor = Color.Red;
        internetLabel.Location = new Point(38, 0);
        internetLabel.Margin = new Padding(6, 0, 6, 0);
        internetLabel.Name = StringLookup.cla(1249658459);
        internetLabel.Size = new Size(0, 25);
        internetLabel.TabIndex = 4;
        internetLabel.Click += new EventHandler(OnLabelLinkClicked);
        // internetLayout
        internetLayout.AutoSize = true;
        // GrowAndShrink lets this row get smaller again when its text shrinks. The default
        // GrowOnly mode would keep its largest size.
        internetLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        internetLayout.ColumnCount = 2;
        internetLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        internetLayout.ColumnStyles.Add(new ColumnStyle());
        internetLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
        internetLayout.Controls.Add(internetToShareLabel, 0, 0);
        internetLayout.Controls.Add(helpPickLabel, 1, 0);
        internetLayout.Dock = DockStyle.Top;
        internetLayout.Location = new Point(0, 0);
        internetLayout.Margin = new Padding(0);
        internetLayout.Name = StringLookup.cla(1249658412);
        internetLayout.RowCount = 1;
        internetLayout.RowStyles.Add(new RowStyle());
        internetLayout.Size = new Size(550, 40);
        internetLayout.TabIndex = 3;
        // internetToShareLabel
        internetToShareLabel.AutoSize = true;
        internetToShareLabel.Dock = DockStyle.Left;
        internetToShareLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        internetToShareLabel.ForeColor = SystemColors.ControlText;
        internetToShareLabel.Location = new Point(6, 6);
        internetToShareLabel.Margin = new Padding(6, 6, 6, 2);
        internetToShareLabel.Name = StringLookup.cla(1249658378);
        internetToShareLabel.Size = new Size(234, 32);
        internetToShareLabel.TabIndex = 5;
        internetToShareLabel.Text = StringLookup.cla(1249658395);
        internetToShareLabel.TextAlign = ContentAlignment.MiddleLeft;
        // helpPickLabel
        helpPickLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        helpPickLabel.AutoSize = true;
        // A plain Label made to look like a link: hand cursor, underline and blue. Any action
        // comes only from its Click handler.
        helpPickLabel.Cursor = Cursors.Hand;
        helpPickLabel.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
        helpPickLabel.ForeColor = Color.Blue;
        // Anchored to the bottom of its cell. The row is 40 high (32 plus the heading's 6 and 2
        // margins), so the 27-high link sits at 40 minus 4 bottom margin minus 27 = 9.
        helpPickLabel.Location = new Point(398, 9);
        helpPickLabel.Margin = new Padding(0, 6, 0, 4);
        helpPickLabel.Name = StringLookup.cla(1249658355);
        helpPickLabel.Size = new Size(152, 27);
        helpPickLabel.TabIndex = 0;
        helpPickLabel.TabStop = true;
        helpPickLabel.Text = StringLookup.cla(1249658308);
        // The tooltip text is looked up at runtime, like the other texts on this page.
        toolTip.SetToolTip(helpPickLabel, StringLookup.cla(1249658331));
        helpPickLabel.Click += new EventHandler(OnRetryClick);
        // repeatNetworkLayout
        repeatNetworkLayout.AutoSize = true;
        repeatNetworkLayout.ColumnCount = 2;
        repeatNetworkLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        repeatNetworkLayout.ColumnStyles.Add(new ColumnStyle());
        repeatNetworkLayout.Controls.Add(repeatNetErrorPanel, 0, 2);
        repeatNetworkLayout.Controls.Add(bridgeErrorPanel, 0, 1);
        repeatNetworkLayout.Controls.Add(ProfileComboBox, 0, 3);
        repeatNetworkLayout.Controls.Add(InfoButton, 1, 3);
        repeatNetworkLayout.Controls.Add(bridgedLabel, 0, 0);
        repeatNetworkLayout.Dock = DockStyle.Fill;
        repeatNetworkLayout.Location = new Point(0, 157);
        repeatNetworkLayout.Margin = new Padding(0);
        repeatNetworkLayout.Name = StringLookup.cla(1249658247);
        repeatNetworkLayout.RowCount = 4;
        repeatNetworkLayout.RowStyles.Add(new RowStyle());
        repeatNetworkLayout.RowStyles.Add(new RowStyle());
        repeatNetworkLayout.RowStyles.Add(new RowStyle());
        repeatNetworkLayout.RowStyles.Add(new RowStyle());
        repeatNetworkLayout.Size = new Size(550, 149);
        repeatNetworkLayout.TabIndex = 24;
        // repeatNetErrorPanel
        repeatNetErrorPanel.AutoSize = true;
        repeatNetErrorPanel.Controls.Add(repeatNetErrorBox);
        repeatNetErrorPanel.Controls.Add(repeatNetLabel);
        repeatNetErrorPanel.Location = new Point(0, 63);
        repeatNetErrorPanel.Margin = new Padding(0);
        repeatNetErrorPanel.Name = StringLookup.cla(1249658267);
        repeatNetErrorPanel.Size = new Size(44, 31);
        repeatNetErrorPanel.TabIndex = 30;
        // repeatNetErrorBox
        repeatNetErrorBox.Anchor = AnchorStyles.Left;
        repeatNetErrorBox.Image = IconResources.aiw();
        repeatNetErrorBox.Location = new Point(0, 0);
        repeatNetErrorBox.Margin = new Padding(0);
        repeatNetErrorBox.Name = StringLookup.cla(1249658227);
        repeatNetErrorBox.Size = new Size(32, 31);
        repeatNetErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        repeatNetErrorBox.TabIndex = 3;
        repeatNetErrorBox.TabStop = false;
        repeatNetErrorBox.Visible = false;
        // repeatNetLabel
        repeatNetLabel.AutoSize = true;
        repeatNetLabel.Location = new Point(38, 0);
        repeatNetLabel.Margin = new Padding(6, 0, 6, 0);
        repeatNetLabel.Name = StringLookup.cla(1249658180);
        repeatNetLabel.Size = new Size(0, 25);
        // This label has no Click handler, unlike most status labels on the page. bridgeLabel
        // below is the same.
        repeatNetLabel.TabIndex = 4;
        // bridgeErrorPanel
        bridgeErrorPanel.AutoSize = true;
        bridgeErrorPanel.Controls.Add(bridgeErrorBox);
        bridgeErrorPanel.Controls.Add(bridgeLabel);
        bridgeErrorPanel.Location = new Point(0, 32);
        bridgeErrorPanel.Margin = new Padding(0);
        bridgeErrorPanel.Name = StringLookup.cla(1249658145);
        bridgeErrorPanel.Size = new Size(44, 31);
        bridgeErrorPanel.TabIndex = 29;
        // bridgeErrorBox
        bridgeErrorBox.Anchor = AnchorStyles.Left;
        bridgeErrorBox.Image = IconResources.aig();
        bridgeErrorBox.Location = new Point(0, 0);
        bridgeErrorBox.Margin = new Padding(0);
        bridgeErrorBox.Name = StringLookup.cla(1249658170);
        bridgeErrorBox.Size = new Size(32, 31);
        bridgeErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        bridgeErrorBox.TabIndex = 3;
        bridgeErrorBox.TabStop = false;
        bridgeErrorBox.Visible = false;
        // bridgeLabel
        bridgeLabel.AutoSize = true;
        bridgeLabel.ForeColor = Color.Red;
        bridgeLabel.Location = new Point(38, 0);
        bridgeLabel.Margin = new Padding(6, 0, 6, 0);
        bridgeLabel.Name = StringLookup.cla(1249658124);
        bridgeLabel.Size = new Size(0, 25);
        bridgeLabel.TabIndex = 4;
        // ProfileComboBox
        ProfileComboBox.BorderColor = Color.Black;
        ProfileComboBox.Dock = DockStyle.Fill;
        ProfileComboBox.DrawMode = DrawMode.OwnerDrawVariable;
        ProfileComboBox.DropDownHeight = 294;
        ProfileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        ProfileComboBox.FlatStyle = FlatStyle.Flat;
        ProfileComboBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        ProfileComboBox.FormattingEnabled = true;
        ProfileComboBox.IntegralHeight = false;
        ProfileComboBox.Location = new Point(10, 100);
        ProfileComboBox.Margin = new Padding(10, 6, 10, 13);
        ProfileComboBox.MaxDropDownItems = 10;
        ProfileComboBox.Name = StringLookup.cla(1249658091);
        // Width 452 is the 530 that the other combo boxes get (550 minus 10 and 10 margin), minus
        // 78 for InfoButton's column (64 plus margins 6 and 8).
        ProfileComboBox.Size = new Size(452, 36);
        ProfileComboBox.TabIndex = 28;
        // ProfileComboBox raises OnProfileChanged2, and shareOverComboBox raises OnProfileChanged.
        // These are two separate handlers.
        ProfileComboBox.SelectedIndexChanged += new EventHandler(OnProfileChanged2);
        ProfileComboBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // InfoButton
        InfoButton.ActiveImage = IconResources.GetInfoButtonIcon();
        InfoButton.Anchor = AnchorStyles.Right;
        InfoButton.DisabledImage = null;
        InfoButton.HoverImage = IconResources.GetInfoButtonHoverIcon();
        InfoButton.Image = IconResources.GetInfoButtonIcon();
        InfoButton.Location = new Point(478, 105);
        InfoButton.Margin = new Padding(6, 2, 8, 2);
        InfoButton.MaximumSize = new Size(64, 33);
        InfoButton.MinimumSize = new Size(64, 33);
        InfoButton.Name = StringLookup.cla(1249658111);
        InfoButton.PressedImage = IconResources.GetInfoButtonPressedIcon();
        InfoButton.RestImage = IconResources.GetInfoButtonIcon();
        InfoButton.Size = new Size(64, 33);
        InfoButton.SizeMode = PictureBoxSizeMode.Zoom;
        InfoButton.TabIndex = 26;
        InfoButton.TabStop = false;
        InfoButton.UseNativeDraw = false;
        // Hidden at start. ProfileComboBox still sits at the narrower 452 width set below.
        InfoButton.Visible = false;
        InfoButton.Click += new EventHandler(OnWebHelpClicked);
        // bridgedLabel
        bridgedLabel.AutoSize = true;
        bridgedLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        bridgedLabel.Location = new Point(6, 0);
        bridgedLabel.Margin = new Padding(6, 0, 6, 0);
        bridgedLabel.Name = StringLookup.cla(1249658070);
        bridgedLabel.Size = new Size(224, 32);
        bridgedLabel.TabIndex = 27;
        bridgedLabel.Text = StringLookup.cla(1249658026);
        bridgedLabel.TextAlign = ContentAlignment.MiddleLeft;
        // bridgePanel
        bridgePanel.AutoSize = true;
        bridgePanel.ColumnCount = 1;
        bridgePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        bridgePanel.Controls.Add(hotspotErrorPanel, 0, 0);
        bridgePanel.Controls.Add(accessErrorPanel, 0, 1);
        // Rows run: status, status, name heading, status, status, name row, generate row, password
        // status, password row. The y positions follow from that: 0, 31, 68, 102, 133, 164, 223,
        // 261, 292. For example, 164 plus the name row's 49 plus generateLayout's top margin of 10
        // gives 223.
        bridgePanel.Controls.Add(passwordRowLayout, 0, 8);
        bridgePanel.Controls.Add(passwordErrorPanel, 0, 7);
        bridgePanel.Controls.Add(generateLayout, 0, 6);
        bridgePanel.Controls.Add(nameLayout, 0, 5);
        bridgePanel.Controls.Add(ssidErrorPanel, 0, 4);
        bridgePanel.Controls.Add(shareErrorPanel, 0, 3);
        bridgePanel.Controls.Add(hotspotNameLabel, 0, 2);
        bridgePanel.Dock = DockStyle.Top;
        bridgePanel.Location = new Point(0, 509);
        bridgePanel.Margin = new Padding(0, 0, 0, 10);
        bridgePanel.Name = StringLookup.cla(1249658047);
        bridgePanel.RowCount = 9;
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.RowStyles.Add(new RowStyle());
        bridgePanel.Size = new Size(550, 351);
        bridgePanel.TabIndex = 25;
        // hotspotErrorPanel
        hotspotErrorPanel.AutoSize = true;
        hotspotErrorPanel.Controls.Add(hotspotErrorBox);
        hotspotErrorPanel.Controls.Add(hotspotLabel);
        hotspotErrorPanel.Location = new Point(0, 0);
        hotspotErrorPanel.Margin = new Padding(0);
        hotspotErrorPanel.Name = StringLookup.cla(1249658003);
        hotspotErrorPanel.Size = new Size(44, 31);
        hotspotErrorPanel.TabIndex = 26;
        // hotspotErrorBox
        hotspotErrorBox.Anchor = AnchorStyles.Left;
        hotspotErrorBox.Image = IconResources.aig();
        hotspotErrorBox.Location = new Point(0, 0);
        hotspotErrorBox.Margin = new Padding(0);
        hotspotErrorBox.Name = StringLookup.cla(1249657959);
        hotspotErrorBox.Size = new Size(32, 31);
        hotspotErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        hotspotErrorBox.TabIndex = 3;
        hotspotErrorBox.TabStop = false;
        hotspotErrorBox.Visible = false;
        // hotspotLabel
        hotspotLabel.AutoSize = true;
        hotspotLabel.ForeColor = Color.Red;
        hotspotLabel.Location = new Point(38, 0);
        hotspotLabel.Margin = new Padding(6, 0, 6, 0);
        hotspotLabel.Name = StringLookup.cla(1249657975);
        hotspotLabel.Size = new Size(0, 25);
        hotspotLabel.TabIndex = 4;
        hotspotLabel.Click += new EventHandler(OnLabelLinkClicked);
        // accessErrorPanel
        accessErrorPanel.AutoSize = true;
        accessErrorPanel.Controls.Add(accessErrorBox);
        accessErrorPanel.Controls.Add(accessLabel);
        accessErrorPanel.Location = new Point(0, 31);
        accessErrorPanel.Margin = new Padding(0);
        accessErrorPanel.Name = StringLookup.cla(1249657928);
        accessErrorPanel.Size = new Size(44, 31);
        accessErrorPanel.TabIndex = 25;
        // accessErrorBox
        accessErrorBox.Anchor = AnchorStyles.Left;
        accessErrorBox.Image = IconResources.aiw();
        accessErrorBox.Location = new Point(0, 0);
        accessErrorBox.Margin = new Padding(0);
        accessErrorBox.Name = StringLookup.cla(1249657951);
        accessErrorBox.Size = new Size(32, 31);
        accessErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        accessErrorBox.TabIndex = 4;
        accessErrorBox.TabStop = false;
        accessErrorBox.Visible = false;
        // accessLabel
        accessLabel.AutoSize = true;
        accessLabel.Location = new Point(38, 0);
        accessLabel.Margin = new Padding(6, 0, 6, 0);
        accessLabel.Name = StringLookup.cla(1249657902);
        accessLabel.Size = new Size(0, 25);
        accessLabel.TabIndex = 5;
        accessLabel.Click += new EventHandler(OnLabelLinkClicked);
        // passwordRowLayout
        passwordRowLayout.AutoSize = true;
        passwordRowLayout.ColumnCount = 2;
        passwordRowLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        passwordRowLayout.ColumnStyles.Add(new ColumnStyle());
        passwordRowLayout.Controls.Add(passwordTextBox, 0, 0);
        passwordRowLayout.Controls.Add(showPasswordButton, 1, 0);
        passwordRowLayout.Dock = DockStyle.Top;
        passwordRowLayout.Location = new Point(0, 292);
        passwordRowLayout.Margin = new Padding(0);
        passwordRowLayout.Name = StringLookup.cla(1249657858);
        passwordRowLayout.RowCount = 1;
        passwordRowLayout.RowStyles.Add(new RowStyle());
        passwordRowLayout.Size = new Size(550, 59);
        passwordRowLayout.TabIndex = 24;
        // passwordTextBox
        passwordTextBox.BorderColor = Color.Empty;
        passwordTextBox.BorderStyle = BorderStyle.FixedSingle;
        passwordTextBox.Dock = DockStyle.Fill;
        passwordTextBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        passwordTextBox.Location = new Point(10, 6);
        passwordTextBox.Margin = new Padding(10, 6, 10, 13);
        // The 63 here is the longest passphrase WPA2-Personal accepts. MaxLength only limits what
        // the user types or pastes. Text assigned from code is not cut to this length, and no
        // lower bound is set here.
        passwordTextBox.MaxLength = 63;
        passwordTextBox.Name = StringLookup.cla(1249657882);
        // PasswordChar masks only what is drawn. Text still holds the real password.
        passwordTextBox.PasswordChar = '•';
        // Width 422 is 550, minus the button column (88 wide plus 10 and 10 margin = 108), minus
        // this box's own 10 and 10 margins.
        passwordTextBox.Size = new Size(422, 35);
        passwordTextBox.TabIndex = 2;
        // TextChanged fires on every keystroke and on every Text assignment from code, so
        // OnInterfaceChanged runs for each of these.
        passwordTextBox.TextChanged += new EventHandler(OnInterfaceChanged);
        // Enter and Leave fire on focus moves by keyboard as well as by mouse.
        passwordTextBox.Enter += new EventHandler(OnPasswordGotFocus);
        passwordTextBox.Leave += new EventHandler(OnPasswordLostFocus);
        passwordTextBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // showPasswordButton
        showPasswordButton.AutoSize = true;
        showPasswordButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        showPasswordButton.Location = new Point(452, 6);
        showPasswordButton.Margin = new Padding(10, 6, 10, 13);
        // The button may grow with its text from 88 up to 300 wide but stays 40 high. Its
        // auto-size column takes the width first and the text box gets what is left.
        showPasswordButton.MaximumSize = new Size(300, 40);
        showPasswordButton.MinimumSize = new Size(88, 40);
        showPasswordButton.Name = StringLookup.cla(1249657829);
        showPasswordButton.Size = new Size(88, 40);
        showPasswordButton.TabIndex = 10;
        showPasswordButton.Text = StringLookup.cla(1249655828);
        showPasswordButton.UseVisualStyleBackColor = true;
        // This button's handler is OnRefreshRequested. Nothing in this method changes
        // PasswordChar.
        showPasswordButton.Click += new EventHandler(OnRefreshRequested);
        // passwordErrorPanel
        passwordErrorPanel.AutoSize = true;
        passwordErrorPanel.Controls.Add(passwordErrorBox);
        passwordErrorPanel.Controls.Add(passwordLabel);
        passwordErrorPanel.Location = new Point(0, 261);
        passwordErrorPanel.Margin = new Padding(0);
        passwordErrorPanel.Name = StringLookup.cla(1249657851);
        passwordErrorPanel.Size = new Size(44, 31);
        passwordErrorPanel.TabIndex = 23;
        // passwordErrorBox
        passwordErrorBox.Anchor = AnchorStyles.Left;
        passwordErrorBox.Image = IconResources.aig();
        passwordErrorBox.Location = new Point(0, 0);
        passwordErrorBox.Margin = new Padding(0);
        passwordErrorBox.Name = StringLookup.cla(1249657811);
        passwordErrorBox.Size = new Size(32, 31);
        passwordErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        passwordErrorBox.TabIndex = 3;
        passwordErrorBox.TabStop = false;
        passwordErrorBox.Visible = false;
        // passwordLabel
        passwordLabel.AutoSize = true;
        passwordLabel.ForeColor = Color.Red;
        passwordLabel.Location = new Point(38, 0);
        passwordLabel.Margin = new Padding(6, 0, 6, 0);
        passwordLabel.Name = StringLookup.cla(1249657767);
        passwordLabel.Size = new Size(0, 25);
        passwordLabel.TabIndex = 4;
        passwordLabel.Click += new EventHandler(OnLabelLinkClicked);
        // generateLayout
        generateLayout.ColumnCount = 2;
        // Not auto-sized. The 40/60 split holds the caption on the left and the right-docked
        // button on the right, inside a fixed 38 height.
        generateLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
        generateLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
        generateLayout.Controls.Add(passwordCaption, 0, 0);
        generateLayout.Controls.Add(generatePasswordButton, 1, 0);
        generateLayout.Dock = DockStyle.Top;
        generateLayout.Location = new Point(0, 223);
        generateLayout.Margin = new Padding(0, 10, 0, 0);
        generateLayout.Name = StringLookup.cla(1249657788);
        generateLayout.RowCount = 1;
        generateLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        generateLayout.Size = new Size(550, 38);
        generateLayout.TabIndex = 22;
        // passwordCaption
        passwordCaption.AutoSize = true;
        passwordCaption.Dock = DockStyle.Left;
        passwordCaption.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold);
        passwordCaption.ForeColor = SystemColors.ControlText;
        passwordCaption.Location = new Point(6, 6);
        passwordCaption.Margin = new Padding(6, 6, 6, 2);
        passwordCaption.Name = StringLookup.cla(1249657748);
        passwordCaption.Size = new Size(144, 30);
        passwordCaption.TabIndex = 15;
        passwordCaption.Text = StringLookup.cla(1249657702);
        passwordCaption.TextAlign = ContentAlignment.MiddleLeft;
        // generatePasswordButton
        generatePasswordButton.AutoSize = true;
        generatePasswordButton.Dock = DockStyle.Right;
        generatePasswordButton.Location = new Point(220, 0);
        // Docked right with a 10 right margin, so the button's right edge lines up with the text
        // boxes' right margin of 10.
        generatePasswordButton.Margin = new Padding(0, 0, 10, 0);
        generatePasswordButton.Name = StringLookup.cla(1249657713);
        generatePasswordButton.Size = new Size(320, 38);
        generatePasswordButton.TabIndex = 16;
        generatePasswordButton.Text = StringLookup.cla(1249657672);
        generatePasswordButton.UseVisualStyleBackColor = true;
        // Starts hidden. Because generateLayout is not auto-sized, its fixed 38-pixel row stays
        // even when the button is hidden.
        generatePasswordButton.Visible = false;
        generatePasswordButton.Click += new EventHandler(OnModeChanged);
        // nameLayout
        nameLayout.AutoSize = true;
        nameLayout.ColumnCount = 3;
        nameLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        nameLayout.ColumnStyles.Add(new ColumnStyle());
        nameLayout.ColumnStyles.Add(new ColumnStyle());
        nameLayout.Controls.Add(ssidTextBox, 0, 0);
        nameLayout.Controls.Add(emojiButton, 1, 0);
        nameLayout.Controls.Add(HelpButton, 2, 0);
        nameLayout.Dock = DockStyle.Top;
        nameLayout.Location = new Point(0, 164);
        nameLayout.Margin = new Padding(0);
        nameLayout.Name = StringLookup.cla(1249655690);
        nameLayout.RowCount = 1;
        nameLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        nameLayout.Size = new Size(550, 49);
        nameLayout.TabIndex = 19;
        // ssidTextBox
        ssidTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        ssidTextBox.BorderColor = Color.Empty;
        ssidTextBox.BorderStyle = BorderStyle.FixedSingle;
        ssidTextBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        // NoControl leaves the input method state as the system has it, so IME input is allowed
        // for the network name.
        ssidTextBox.ImeMode = ImeMode.NoControl;
        ssidTextBox.Location = new Point(10, 1);
        ssidTextBox.Margin = new Padding(10, 1, 10, 13);
        // 32 is the SSID length limit from 802.11. MaxLength counts UTF-16 code units and, like
        // the password box, applies only to typing and pasting, not to Text set from code.
        ssidTextBox.MaxLength = 32;
        ssidTextBox.Name = StringLookup.cla(1249657632);
        // Width 427 is 550, minus emojiButton's 25, minus HelpButton's 78 (64 plus margins 6 and
        // 8), minus this box's 10 and 10 margins.
        ssidTextBox.Size = new Size(427, 35);
        ssidTextBox.TabIndex = 0;
        // Like the password box, this raises OnSettingChanged for every keystroke and for any Text
        // set from code.
        ssidTextBox.TextChanged += new EventHandler(OnSettingChanged);
        ssidTextBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // emojiButton
        emojiButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        emojiButton.BackgroundImageLayout = ImageLayout.Zoom;
        emojiButton.Location = new Point(447, 0);
        emojiButton.Margin = new Padding(0);
        // Fixed at 25 by 23 by equal minimum and maximum sizes. No image or text is set here, and
        // its auto-size column is exactly that wide.
        emojiButton.MaximumSize = new Size(25, 23);
        emojiButton.MinimumSize = new Size(25, 23);
        emojiButton.Name = StringLookup.cla(1249657651);
        emojiButton.Size = new Size(25, 23);
        emojiButton.TabIndex = 26;
        emojiButton.UseVisualStyleBackColor = true;
        emojiButton.Click += new EventHandler(OnEmojiButtonClick);
        // HelpButton
        HelpButton.ActiveImage = IconResources.GetButtonIcon();
        HelpButton.Anchor = AnchorStyles.Right;
        HelpButton.DisabledImage = null;
        HelpButton.HoverImage = IconResources.GetButtonHoverIcon();
        HelpButton.Image = IconResources.GetButtonIcon();
        HelpButton.Location = new Point(478, 2);
        // The bottom margin of 12 matches the text box's bottom margin of 13 closely, so the row
        // height is set by the text box.
        HelpButton.Margin = new Padding(6, 0, 8, 12);
        HelpButton.MaximumSize = new Size(64, 33);
        HelpButton.MinimumSize = new Size(64, 33);
        HelpButton.Name = StringLookup.cla(1249657601);
        HelpButton.PressedImage = IconResources.GetButtonPressedIcon();
        HelpButton.RestImage = IconResources.GetButtonIcon();
        HelpButton.Size = new Size(64, 33);
        HelpButton.SizeMode = PictureBoxSizeMode.Zoom;
        HelpButton.TabIndex = 9;
        HelpButton.TabStop = false;
        HelpButton.UseNativeDraw = false;
        HelpButton.Visible = false;
        HelpButton.Click += new EventHandler(OnNetworkHelpClicked);
        // ssidErrorPanel
        ssidErrorPanel.AutoSize = true;
        ssidErrorPanel.Controls.Add(ssidErrorBox);
        ssidErrorPanel.Controls.Add(ssidLabel);
        ssidErrorPanel.Location = new Point(0, 133);
        ssidErrorPanel.Margin = new Padding(0);
        ssidErrorPanel.Name = StringLookup.cla(1249657629);
        ssidErrorPanel.Size = new Size(44, 31);
        ssidErrorPanel.TabIndex = 18;
        // ssidErrorBox
        ssidErrorBox.Anchor = AnchorStyles.Left;
        ssidErrorBox.Image = IconResources.aiw();
        ssidErrorBox.Location = new Point(0, 0);
        ssidErrorBox.Margin = new Padding(0);
        ssidErrorBox.Name = StringLookup.cla(1249657591);
        ssidErrorBox.Size = new Size(32, 31);
        ssidErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        ssidErrorBox.TabIndex = 4;
        ssidErrorBox.TabStop = false;
        ssidErrorBox.Visible = false;
        // ssidLabel
        ssidLabel.AutoSize = true;
        ssidLabel.Location = new Point(38, 0);
        ssidLabel.Margin = new Padding(6, 0, 6, 0);
        ssidLabel.Name = StringLookup.cla(1249657542);
        ssidLabel.Size = new Size(0, 25);
        ssidLabel.TabIndex = 5;
        ssidLabel.Click += new EventHandler(OnLabelLinkClicked);
        // shareErrorPanel
        shareErrorPanel.AutoSize = true;
        shareErrorPanel.Controls.Add(shareErrorBox);
        shareErrorPanel.Controls.Add(shareLabel);
        shareErrorPanel.Location = new Point(0, 102);
        shareErrorPanel.Margin = new Padding(0);
        shareErrorPanel.Name = StringLookup.cla(1249657561);
        shareErrorPanel.Size = new Size(44, 31);
        shareErrorPanel.TabIndex = 17;
        // shareErrorBox
        shareErrorBox.Anchor = AnchorStyles.Left;
        shareErrorBox.Image = IconResources.aig();
        shareErrorBox.Location = new Point(0, 0);
        shareErrorBox.Margin = new Padding(0);
        shareErrorBox.Name = StringLookup.cla(1249657517);
        shareErrorBox.Size = new Size(32, 31);
        shareErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        shareErrorBox.TabIndex = 3;
        shareErrorBox.TabStop = false;
        shareErrorBox.Visible = false;
        // shareLabel
        shareLabel.AutoSize = true;
        shareLabel.ForeColor = Color.Red;
        shareLabel.Location = new Point(38, 0);
        shareLabel.Margin = new Padding(6, 0, 6, 0);
        shareLabel.Name = StringLookup.cla(1249657533);
        shareLabel.Size = new Size(0, 25);
        shareLabel.TabIndex = 4;
        shareLabel.Click += new EventHandler(OnLabelLinkClicked);
        // hotspotNameLabel
        hotspotNameLabel.AutoSize = true;
        hotspotNameLabel.Dock = DockStyle.Left;
        hotspotNameLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        hotspotNameLabel.ForeColor = SystemColors.ControlText;
        hotspotNameLabel.Location = new Point(6, 68);
        hotspotNameLabel.Margin = new Padding(6, 6, 6, 2);
        hotspotNameLabel.Name = StringLookup.cla(1249657494);
        hotspotNameLabel.Size = new Size(203, 32);
        hotspotNameLabel.TabIndex = 15;
        hotspotNameLabel.Text = StringLookup.cla(1249657440);
        hotspotNameLabel.TextAlign = ContentAlignment.MiddleLeft;
        // directPanel
        directPanel.AutoSize = true;
        directPanel.ColumnCount = 1;
        directPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        // Same four-row pattern as disabledPanel: heading, two status rows, then the combo box at
        // y 100.
        directPanel.Controls.Add(shareOverComboBox, 0, 3);
        directPanel.Controls.Add(repeaterErrorPanel, 0, 2);
        directPanel.Controls.Add(wifiErrorPanel, 0, 1);
        directPanel.Controls.Add(shareOverLabel, 0, 0);
        directPanel.Dock = DockStyle.Top;
        // 870 is bridgePanel's y of 509, plus its height of 351, plus its bottom margin of 10.
        directPanel.Location = new Point(0, 870);
        directPanel.Margin = new Padding(0, 0, 0, 10);
        directPanel.Name = StringLookup.cla(1249657463);
        directPanel.RowCount = 4;
        directPanel.RowStyles.Add(new RowStyle());
        directPanel.RowStyles.Add(new RowStyle());
        directPanel.RowStyles.Add(new RowStyle());
        directPanel.RowStyles.Add(new RowStyle());
        directPanel.Size = new Size(550, 148);
        directPanel.TabIndex = 26;
        // shareOverComboBox
        shareOverComboBox.BorderColor = Color.Black;
        shareOverComboBox.Dock = DockStyle.Fill;
        shareOverComboBox.DrawMode = DrawMode.OwnerDrawVariable;
        shareOverComboBox.DropDownHeight = 282;
        shareOverComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        shareOverComboBox.FlatStyle = FlatStyle.Flat;
        shareOverComboBox.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        shareOverComboBox.FormattingEnabled = true;
        shareOverComboBox.IntegralHeight = false;
        shareOverComboBox.Location = new Point(10, 100);
        shareOverComboBox.Margin = new Padding(10, 6, 10, 12);
        shareOverComboBox.MaxDropDownItems = 10;
        shareOverComboBox.Name = StringLookup.cla(1249657412);
        shareOverComboBox.Size = new Size(530, 36);
        shareOverComboBox.TabIndex = 20;
        // Handled by OnProfileChanged, separate from ProfileComboBox's OnProfileChanged2.
        shareOverComboBox.SelectedIndexChanged += new EventHandler(OnProfileChanged);
        shareOverComboBox.MouseEnter += new EventHandler(FocusPanelOnActivate);
        // repeaterErrorPanel
        repeaterErrorPanel.AutoSize = true;
        repeaterErrorPanel.Controls.Add(repeaterErrorBox);
        repeaterErrorPanel.Controls.Add(repeaterLabel);
        repeaterErrorPanel.Location = new Point(0, 63);
        repeaterErrorPanel.Margin = new Padding(0);
        repeaterErrorPanel.Name = StringLookup.cla(1249657428);
        repeaterErrorPanel.Size = new Size(44, 31);
        repeaterErrorPanel.TabIndex = 19;
        // repeaterErrorBox
        repeaterErrorBox.Anchor = AnchorStyles.Left;
        repeaterErrorBox.Image = IconResources.aiw();
        repeaterErrorBox.Location = new Point(0, 0);
        repeaterErrorBox.Margin = new Padding(0);
        repeaterErrorBox.Name = StringLookup.cla(1249657388);
        repeaterErrorBox.Size = new Size(32, 31);
        repeaterErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        repeaterErrorBox.TabIndex = 4;
        repeaterErrorBox.TabStop = false;
        repeaterErrorBox.Visible = false;
        // repeaterLabel
        repeaterLabel.AutoSize = true;
        repeaterLabel.Location = new Point(38, 0);
        repeaterLabel.Margin = new Padding(6, 0, 6, 0);
        repeaterLabel.Name = StringLookup.cla(1249657344);
        repeaterLabel.Size = new Size(0, 25);
        repeaterLabel.TabIndex = 5;
        repeaterLabel.Click += new EventHandler(OnLabelLinkClicked);
        // wifiErrorPanel
        wifiErrorPanel.AutoSize = true;
        wifiErrorPanel.Controls.Add(wifiErrorBox);
        wifiErrorPanel.Controls.Add(wifiLabel);
        wifiErrorPanel.Location = new Point(0, 32);
        wifiErrorPanel.Margin = new Padding(0);
        wifiErrorPanel.Name = StringLookup.cla(1249657369);
        wifiErrorPanel.Size = new Size(44, 31);
        wifiErrorPanel.TabIndex = 18;
        // wifiErrorBox
        wifiErrorBox.Anchor = AnchorStyles.Left;
        wifiErrorBox.Image = IconResources.aig();
        wifiErrorBox.Location = new Point(0, 0);
        wifiErrorBox.Margin = new Padding(0);
        wifiErrorBox.Name = StringLookup.cla(1249657334);
        wifiErrorBox.Size = new Size(32, 31);
        wifiErrorBox.SizeMode = PictureBoxSizeMode.Zoom;
        wifiErrorBox.TabIndex = 3;
        wifiErrorBox.TabStop = false;
        wifiErrorBox.Visible = false;
        // wifiLabel
        wifiLabel.AutoSize = true;
        wifiLabel.ForeColor = Color.Red;
        wifiLabel.Location = new Point(38, 0);
        wifiLabel.Margin = new Padding(6, 0, 6, 0);
        wifiLabel.Name = StringLookup.cla(1249657291);
        wifiLabel.Size = new Size(0, 25);
        wifiLabel.TabIndex = 4;
        wifiLabel.Click += new EventHandler(OnLabelLinkClicked);
        // shareOverLabel
        shareOverLabel.AutoSize = true;
        shareOverLabel.Dock = DockStyle.Left;
        shareOverLabel.Font = new Font(Fonts.DefaultFont, 10f, FontStyle.Bold);
        shareOverLabel.ForeColor = SystemColors.ControlText;
        shareOverLabel.Location = new Point(6, 0);
        shareOverLabel.Margin = new Padding(6, 0, 6, 0);
        shareOverLabel.Name = StringLookup.cla(1249657249);
        shareOverLabel.Size = new Size(161, 32);
        shareOverLabel.TabIndex = 16;
        shareOverLabel.Text = StringLookup.cla(1249657268);
        shareOverLabel.TextAlign = ContentAlignment.MiddleLeft;
        // growLabel
        growLabel.AutoSize = true;
        growLabel.Dock = DockStyle.Top;
        growLabel.Location = new Point(6, 168);
        growLabel.Margin = new Padding(6, 6, 6, 0);
        growLabel.Name = StringLookup.cla(1249657221);
        // Starts 0 high in the auto-size row 2, so it takes no space until it gets text.
        growLabel.Size = new Size(538, 0);
        growLabel.TabIndex = 28;
        // toolTip
        toolTip.IsBalloon = true;
        // ShowAlways shows the tip even when the form holding this control is not the active
        // window.
        toolTip.ShowAlways = true;
        // SettingsPanel
        AutoScaleDimensions = new SizeF(12f, 25f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(serviceStatusLayout);
        Margin = new Padding(6);
        Name = StringLookup.cla(1249657247);
        Size = new Size(596, 796);
        // OnSettingsPanelLoad runs once, when the control is first shown. Every handler above is
        // attached before then.
        Load += new EventHandler(OnSettingsPanelLoad);
        // Paint on the control itself runs on every repaint of the control, so OnPaintComboBoxes
        // is called far more often than Load.
        Paint += new PaintEventHandler(OnPaintComboBoxes);
        // ResumeLayout(false) re-enables layout without running it right away. The PerformLayout
        // that follows each auto-sized container then computes its size once, after all its
        // children are set.
        serviceStatusLayout.ResumeLayout(false);
        focusPanel.ResumeLayout(false);
        focusPanel.PerformLayout();
        layoutPanel.ResumeLayout(false);
        layoutPanel.PerformLayout();
        disabledPanel.ResumeLayout(false);
        disabledPanel.PerformLayout();
        repeaterProfileErrorPanel.ResumeLayout(false);
        repeaterProfileErrorPanel.PerformLayout();
        ((ISupportInitialize)repeaterProfileErrorBox).EndInit();
        accessModeErrorPanel.ResumeLayout(false);
        accessModeErrorPanel.PerformLayout();
        ((ISupportInitialize)accessModeErrorBox).EndInit();
        firewallLayout.ResumeLayout(false);
        firewallLayout.PerformLayout();
        ((ISupportInitialize)EditButton).EndInit();
        ((ISupportInitialize)ResetButton).EndInit();
        wiredErrorPanel.ResumeLayout(false);
        wiredErrorPanel.PerformLayout();
        ((ISupportInitialize)errorBox).EndInit();
        interfaceLayout.ResumeLayout(false);
        interfaceLayout.PerformLayout();
        adapterPanel.ResumeLayout(false);
        adapterPanel.PerformLayout();
        interfaceErrorPanel.ResumeLayout(false);
        interfaceErrorPanel.PerformLayout();
        ((ISupportInitialize)interfaceErrorBox).EndInit();
        internetErrorPanel.ResumeLayout(false);
        internetErrorPanel.PerformLayout();
        ((ISupportInitialize)internetErrorBox).EndInit();
        internetLayout.ResumeLayout(false);
        internetLayout.PerformLayout();
        repeatNetworkLayout.ResumeLayout(false);
        repeatNetworkLayout.PerformLayout();
        repeatNetErrorPanel.ResumeLayout(false);
        repeatNetErrorPanel.PerformLayout();
        ((ISupportInitialize)repeatNetErrorBox).EndInit();
        bridgeErrorPanel.ResumeLayout(false);
        bridgeErrorPanel.PerformLayout();
        ((ISupportInitialize)bridgeErrorBox).EndInit();
        ((ISupportInitialize)InfoButton).EndInit();
        bridgePanel.ResumeLayout(false);
        bridgePanel.PerformLayout();
        hotspotErrorPanel.ResumeLayout(false);
        hotspotErrorPanel.PerformLayout();
        ((ISupportInitialize)hotspotErrorBox).EndInit();
        accessErrorPanel.ResumeLayout(false);
        accessErrorPanel.PerformLayout();
        ((ISupportInitialize)accessErrorBox).EndInit();
        passwordRowLayout.ResumeLayout(false);
        passwordRowLayout.PerformLayout();
        passwordErrorPanel.ResumeLayout(false);
        passwordErrorPanel.PerformLayout();
        ((ISupportInitialize)passwordErrorBox).EndInit();
        generateLayout.ResumeLayout(false);
        generateLayout.PerformLayout();
        nameLayout.ResumeLayout(false);
        nameLayout.PerformLayout();
        ((ISupportInitialize)HelpButton).EndInit();
        ssidErrorPanel.ResumeLayout(false);
        ssidErrorPanel.PerformLayout();
        ((ISupportInitialize)ssidErrorBox).EndInit();
        shareErrorPanel.ResumeLayout(false);
        shareErrorPanel.PerformLayout();
        ((ISupportInitialize)shareErrorBox).EndInit();
        directPanel.ResumeLayout(false);
        directPanel.PerformLayout();
        repeaterErrorPanel.ResumeLayout(false);
        repeaterErrorPanel.PerformLayout();
        ((ISupportInitialize)repeaterErrorBox).EndInit();
        wifiErrorPanel.ResumeLayout(false);
        wifiErrorPanel.PerformLayout();
        ((ISupportInitialize)wifiErrorBox).EndInit();
        // The control itself only re-enables layout here, without forcing it. Its first real
        // layout runs once it is placed in a parent and sized.
        ResumeLayout(false);
    }
}
