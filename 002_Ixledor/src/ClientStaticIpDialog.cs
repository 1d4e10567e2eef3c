/*
 * Lets the user pick, for one client record, between an automatic address and a fixed last address
 * part from 2 to 254. The form's Load event sets the icon and calls LoadClientData, which fills
 * the directions, seeds the selectors and numeral from the record, and asks the service for an
 * address range to build the subnet prefix. Clicking OK writes the choice into the shared record's
 * StaticIP, disables the controls and starts ApplyStaticIp on a background thread. That thread
 * sends the record, reports any error, and then returns to the UI thread to re-enable the controls
 * and, on success, close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixledor.Branding;
using Ixledor.LibTongue;
using Ixledor.ServiceComms;
using log4net;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using System.Threading;
using System.ComponentModel;

public sealed class ClientStaticIpDialog : IxledorForm
{
	 private static readonly ILog log = LogManager.GetLogger(typeof(ClientStaticIpDialog));

	/// <summary>
	/// This is the object the caller passed in; OK changes its StaticIP before the service call,
	/// whatever the call's outcome.
	/// </summary>
	private IxledorNOWClientData clientData;

	private IContainer components;

	private TableLayoutPanel clientStaticTable;

	private Button okButton;

	private Button cancelButton;

	private RadioButton dynamicSelector;

	private RadioButton staticSelector;

	private NumericUpDown staticIpNumeral;

	private Label dynamicLabel;

	private Label subnetLabel;

	private TextBox clientStaticInstructions;

	private TextBox instructionsTextBox;

	public ClientStaticIpDialog(IxledorNOWClientData clientData)
	{
        this.InitializeComponent();
        // Keeps the size set by InitializeComponent but switches the family to Fonts.DefaultFont.
        this.Font = new System.Drawing.Font(Fonts.DefaultFont, this.Font.Size, System.Drawing.FontStyle.Regular);
        this.clientData = clientData;
	}

	private void LoadClientData(IxledorNOWClientData clientData)
	{
		List<string> localMacAddresses = ClientRow.GetPeerInfoLines(this.clientData);
		string macAddr = string.Empty;
		if (localMacAddresses.Count > 0)
		{
			macAddr = localMacAddresses[0];
		}
		// The designer text is a format string; {0} receives the first peer info line, or an empty
		// string when there is none.
		this.clientStaticInstructions.Text = string.Format(this.clientStaticInstructions.Text, macAddr);
		// An empty StaticIP means automatic. The numeral is then seeded from the current address,
		// or set to 10 when there is none or its last part is no number in 2..254. A StaticIP
		// outside 2..254 makes the Value setter throw.
		if (string.IsNullOrWhiteSpace(clientData.StaticIP))
		{
			if (string.IsNullOrWhiteSpace(clientData.IP))
			{
				this.staticIpNumeral.Value = 10m;
			}
			else
			{
				int clientIPLastPartIdx = clientData.IP.LastIndexOf('.');
				string clientIPLastPart = clientData.IP.Substring(clientIPLastPartIdx + 1);
				int clientIPLastPartValue;
				if (int.TryParse(clientIPLastPart, out clientIPLastPartValue) && clientIPLastPartValue >= this.staticIpNumeral.Minimum && clientIPLastPartValue <= this.staticIpNumeral.Maximum)
				{
					this.staticIpNumeral.Value = Convert.ToDecimal(clientIPLastPartValue);
				}
				else
				{
					this.staticIpNumeral.Value = 10m;
				}
			}
			this.dynamicSelector.Checked = true;
		}
		else
		{
            this.staticIpNumeral.Value = Convert.ToDecimal(int.Parse(clientData.StaticIP));
			this.staticSelector.Checked = true;
		}
		string serverIP = StringLookup.cla(1249641641);
		string subnet = StringLookup.cla(1249655075);
		IxledorWCFClient client = null;
		string ipRange;
		try
		{
			client = new IxledorWCFClient();
			ipRange = client.GetIPRange();
			if (string.IsNullOrWhiteSpace(ipRange))
			{
				if (MainForm.GetInstance() != null)
				{
					IxledorInfo ci = MainForm.GetInstance().GetConnectionInfo();
					if (ci != null)
					{
						serverIP = ci.ip;
						int serverIPLastPartIdx = serverIP.LastIndexOf('.');
						subnet = serverIP.Substring(0, serverIPLastPartIdx + 1);
					}
				}
			}
			else
			{
				serverIP = ipRange;
                int serverIPLastPartIdx = serverIP.LastIndexOf('.');
				subnet = ipRange.Substring(0, serverIPLastPartIdx + 1);
			}
		}
		catch (Exception ex)
		{
			// The failure is only logged; the dialog still opens with the looked-up default
			// address and prefix.
			log.Error(StringLookup.cla(1249641659), ex);
		}
		finally
		{
			try
			{
				if (client != null)
				{
					// If Close throws, Abort releases the client instead.
					client.Close();
					client = null;
				}
			}
			catch (Exception)
			{
				if (client != null)
				{
					client.Abort();
					client = null;
				}
			}
		}
        this.subnetLabel.Text = subnet;
		this.instructionsTextBox.Text = string.Format(global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_ManualDirections, serverIP, macAddr);
	}

	private void OnCancelButtonClick(object sender, EventArgs e)
	{
		this.Close();
	}

	private void OnOkButtonClick(object sender, EventArgs e)
	{
		SetControlsEnabled(false);
		Cursor = Cursors.WaitCursor;
		if (this.dynamicSelector.Checked)
		{
			this.clientData.StaticIP = string.Empty;
		}
		else
		{
			// Stored as the numeral's text, e.g. "37", which LoadClientData reads back with
			// int.Parse; an empty string means automatic.
			this.clientData.StaticIP = this.staticIpNumeral.Value.ToString();
		}
		Thread okbttnClickThread = new Thread((ThreadStart)delegate
		{
			ApplyStaticIp();
		});
		// A background thread keeps the service call off the UI thread and does not keep the
		// process alive when the application exits.
		okbttnClickThread.IsBackground = true;
		okbttnClickThread.Name = StringLookup.cla(1249641620);
		okbttnClickThread.Start();
	}

	private void SetControlsEnabled(bool val)
	{
		this.dynamicSelector.Enabled = val;
		this.staticSelector.Enabled = val;
		this.staticIpNumeral.Enabled = val;
		this.okButton.Enabled = val;
		this.cancelButton.Enabled = val;
	}

	private void OnDialogLoad(object sender, EventArgs e)
	{
		Theme curTheme = ThemeFactory.GetDefaultTheme();
		if (curTheme != null)
		{
			base.Icon = curTheme.AppIcon;
		}
		LoadClientData(this.clientData);
	}

	private void OnDynamicLabelClick(object sender, EventArgs e)
	{
		this.dynamicSelector.Checked = true;
	}

	private void OnSubnetLabelClick(object sender, EventArgs e)
	{
		this.staticSelector.Checked = true;
	}

	private void OnStaticIpNumeralEnter(object sender, EventArgs e)
	{
		this.staticSelector.Checked = true;
	}

	private void OnSelectorCheckedChanged(object sender, EventArgs e)
	{
		// Both selectors share this handler; the manual directions are shown only while the static
		// choice is checked.
		if (this.staticSelector.Checked)
		{
			this.instructionsTextBox.Visible = true;
		}
		else
		{
			this.instructionsTextBox.Visible = false;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}
	/// <summary>
	/// Builds a 7-column, 6-row table; for right-to-left languages the subnet label and the numeral
	/// swap columns 1 and 2.
	/// </summary>
	private void InitializeComponent()
	{
        this.clientStaticTable = new TableLayoutPanel();
        this.instructionsTextBox = new TextBox();
        this.staticIpNumeral = new NumericUpDown();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.dynamicSelector = new RadioButton();
        this.staticSelector = new RadioButton();
        this.dynamicLabel = new Label();
        this.subnetLabel = new Label();
        this.clientStaticInstructions = new TextBox();
        this.clientStaticTable.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.staticIpNumeral)).BeginInit();
        base.SuspendLayout();
        this.clientStaticTable.AutoSize = true;
        this.clientStaticTable.ColumnCount = 7;
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20f));
        this.clientStaticTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.clientStaticTable.Controls.Add(this.instructionsTextBox, 0, 3);
        this.clientStaticTable.Controls.Add(this.okButton, 4, 5);
        this.clientStaticTable.Controls.Add(this.cancelButton, 6, 5);
        this.clientStaticTable.Controls.Add(this.dynamicSelector, 0, 1);
        this.clientStaticTable.Controls.Add(this.staticSelector, 0, 2);
        this.clientStaticTable.Controls.Add(this.dynamicLabel, 1, 1);
        if (Tongue.GetCurrentTongue().isRTL)
        {
            this.clientStaticTable.Controls.Add(this.subnetLabel, 2, 2);
            this.clientStaticTable.Controls.Add(this.staticIpNumeral, 1, 2);
        }
        else
        {
            this.clientStaticTable.Controls.Add(this.subnetLabel, 1, 2);
            this.clientStaticTable.Controls.Add(this.staticIpNumeral, 2, 2);
        }
        this.clientStaticTable.Controls.Add(this.clientStaticInstructions, 0, 0);
        this.clientStaticTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.clientStaticTable.Location = new System.Drawing.Point(0, 0);
        this.clientStaticTable.Margin = new System.Windows.Forms.Padding(0);
        this.clientStaticTable.Name = "clientStaticTable";
        this.clientStaticTable.Padding = new System.Windows.Forms.Padding(5);
        this.clientStaticTable.RowCount = 6;
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
        this.clientStaticTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.clientStaticTable.Size = new System.Drawing.Size(384, 209);
        this.clientStaticTable.TabIndex = 0;
        this.instructionsTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.instructionsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.clientStaticTable.SetColumnSpan(this.instructionsTextBox, 7);
        this.instructionsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.instructionsTextBox.Location = new System.Drawing.Point(8, 106);
        this.instructionsTextBox.Multiline = true;
        this.instructionsTextBox.Name = "instructionsTextBox";
        this.instructionsTextBox.Size = new System.Drawing.Size(368, 72);
        this.instructionsTextBox.TabIndex = 18;
        this.staticIpNumeral.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.staticIpNumeral.AutoSize = true;
        this.staticIpNumeral.Font = new System.Drawing.Font(Fonts.DefaultFont, 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.staticIpNumeral.Location = new System.Drawing.Point(113, 77);
        this.staticIpNumeral.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
        this.staticIpNumeral.Maximum = new decimal(new int[] {
                254,
                0,
                0,
                0});
        this.staticIpNumeral.Minimum = new decimal(new int[] {
                2,
                0,
                0,
                0});
        this.staticIpNumeral.Name = "staticIpNumeral";
        this.staticIpNumeral.Size = new System.Drawing.Size(44, 21);
        this.staticIpNumeral.TabIndex = 16;
        this.staticIpNumeral.Value = new decimal(new int[] {
                2,
                0,
                0,
                0});
        this.staticIpNumeral.Enter += new EventHandler(this.OnStaticIpNumeralEnter);
        this.okButton.Location = new System.Drawing.Point(235, 181);
        this.okButton.Margin = new System.Windows.Forms.Padding(0);
        this.okButton.Name = "cancelBttn";
        this.okButton.Size = new System.Drawing.Size(61, 23);
        this.okButton.TabIndex = 7;
        this.okButton.Text = global::Ixledor.LibTongue.Properties.Resources.OK;
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new System.EventHandler(OnOkButtonClick);
        this.cancelButton.Location = new System.Drawing.Point(316, 181);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(0);
        this.cancelButton.Name = "okbttn";
        this.cancelButton.Size = new System.Drawing.Size(63, 23);
        this.cancelButton.TabIndex = 8;
        this.cancelButton.Text = global::Ixledor.LibTongue.Properties.Resources.Cancel;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
        this.dynamicSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.dynamicSelector.AutoSize = true;
        this.dynamicSelector.Location = new System.Drawing.Point(10, 54);
        this.dynamicSelector.Margin = new System.Windows.Forms.Padding(5);
        this.dynamicSelector.Name = "dynamicSelector";
        this.dynamicSelector.Size = new System.Drawing.Size(14, 13);
        this.dynamicSelector.TabIndex = 12;
        this.dynamicSelector.TabStop = true;
        this.dynamicSelector.UseVisualStyleBackColor = true;
        this.dynamicSelector.CheckedChanged += new System.EventHandler(this.OnSelectorCheckedChanged);
        this.staticSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.staticSelector.AutoSize = true;
        this.staticSelector.Location = new System.Drawing.Point(10, 77);
        this.staticSelector.Margin = new System.Windows.Forms.Padding(5);
        this.staticSelector.Name = "staticSelector";
        this.staticSelector.Size = new System.Drawing.Size(14, 21);
        this.staticSelector.TabIndex = 13;
        this.staticSelector.TabStop = true;
        this.staticSelector.UseVisualStyleBackColor = true;
        this.staticSelector.CheckedChanged += new System.EventHandler(this.OnSelectorCheckedChanged);
        this.dynamicLabel.AutoSize = true;
        this.clientStaticTable.SetColumnSpan(this.dynamicLabel, 6);
        this.dynamicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dynamicLabel.Location = new System.Drawing.Point(34, 54);
        this.dynamicLabel.Margin = new System.Windows.Forms.Padding(5);
        this.dynamicLabel.Name = "dynamicLabel";
        this.dynamicLabel.Size = new System.Drawing.Size(340, 13);
        this.dynamicLabel.TabIndex = 14;
        this.dynamicLabel.Text = global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_Dynamic;
        this.dynamicLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.dynamicLabel.Click += new EventHandler(this.OnDynamicLabelClick);
        this.subnetLabel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.subnetLabel.AutoSize = true;
        this.subnetLabel.Location = new System.Drawing.Point(34, 81);
        this.subnetLabel.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
        this.subnetLabel.Name = "staticInstructions";
        this.subnetLabel.Size = new System.Drawing.Size(79, 13);
        this.subnetLabel.TabIndex = 15;
        this.subnetLabel.Text = "";
        this.subnetLabel.Click += new System.EventHandler(this.OnSubnetLabelClick);
        this.subnetLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.clientStaticInstructions.BackColor = System.Drawing.SystemColors.Control;
        this.clientStaticInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.clientStaticTable.SetColumnSpan(this.clientStaticInstructions, 7);
        this.clientStaticInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
        this.clientStaticInstructions.Location = new System.Drawing.Point(8, 8);
        this.clientStaticInstructions.Multiline = true;
        this.clientStaticInstructions.Name = "clientStaticInstructions";
        this.clientStaticInstructions.Size = new System.Drawing.Size(368, 38);
        this.clientStaticInstructions.TabIndex = 17;
        this.clientStaticInstructions.Text = global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_StaticDirections;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        base.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        base.ClientSize = new System.Drawing.Size(384, 209);
        base.Controls.Add(this.clientStaticTable);
        this.DoubleBuffered = true;
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximumSize = new System.Drawing.Size(400, 300);
        this.MinimumSize = new System.Drawing.Size(400, 176);
        base.Name = "ClientStaticIPChooserDialog";
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_SetStatic;
        this.Load += new System.EventHandler(this.OnDialogLoad);
        this.clientStaticTable.ResumeLayout(false);
        this.clientStaticTable.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.staticIpNumeral)).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

	private void ApplyStaticIp()
	{
		bool okClicked = false;
		IxledorWCFClient client = null;
		try
		{
			client = new IxledorWCFClient();
			ActionResult result = client.SetClientStaticIp(this.clientData);
			if (!result.res)
			{
				ErrorReporter.ShowError(result.err, global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_okBttn_Click_Client_Static_IP_Error, log, this);
			}
			else
			{
				okClicked = true;
			}
		}
		catch (Exception ex)
		{
			log.Error(StringLookup.cla(1249641659), ex);
			var errvar = new Ixledor.Errors();
			errvar.errorCode = 3473997824u;
			errvar.errorText = global::Ixledor.LibTongue.Properties.Resources.ErrorNumbers_UI_CLIENT_IP_GENERIC;

			ErrorReporter.ShowError(errvar, global::Ixledor.LibTongue.Properties.Resources.ClientStaticIPChooserDialog_okBttn_Click_Client_Static_IP_Error, log, this);
		}
		finally
		{
			try
			{
				if (client != null)
				{
					client.Close();
					client = null;
				}
			}
			catch (Exception)
			{
				if (client != null)
				{
					client.Abort();
					client = null;
				}
			}
			try
			{
				// Invoke runs the finish step on the UI thread. The two swallowed exceptions cover
				// a form that was closed, or lost its handle, while the call ran.
				Invoke((ApplyCompleted)delegate
				{
					Cursor = Cursors.Arrow;
					SetControlsEnabled(true);
					if (okClicked)
					{
						Close();
					}
				});
			}
			catch (ObjectDisposedException)
			{
			}
			catch (InvalidOperationException)
			{
			}
		}
	}

    public override System.ComponentModel.ISite Site
    {
        get
        {
            return base.Site;
        }
        set
        {
            base.Site = value;
            // Besides storing the site, registers it with ComponentSupport.
            ComponentSupport.RegisterSite(value);
        }
    }

	private delegate void ApplyCompleted();
}
