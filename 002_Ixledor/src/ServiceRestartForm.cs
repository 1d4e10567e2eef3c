using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using log4net;

internal sealed partial class ServiceRestartForm : IxledorForm
{
	/// <summary>
	/// Theme colours are applied after InitializeComponent, which creates the controls being
	/// recoloured.
	/// </summary>
	public ServiceRestartForm()
	{
		this.InitializeComponent();
		global::IxledorTheme.HotspotTheme.Theme theme = ThemeProvider.GetTheme();
		this.Text = theme.NameShort + global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_Title;
		this.BackColor = theme.ColorBackDark;
		this.ForeColor = theme.ColorFontLight;
		this.closeButton.BackColor = theme.ColorButton;
		this.closeButton.ForeColor = theme.ColorFontDark;
		this.viewMoreButton.BackColor = theme.ColorButton;
		this.viewMoreButton.ForeColor = theme.ColorFontDark;
		this.getHelpButton.BackColor = theme.ColorButton;
		this.getHelpButton.ForeColor = theme.ColorFontDark;
		this.progressBar.BackColor = theme.ColorBackLight;
	}

	/// <summary>
	/// Load fires after the window handle exists, so the worker's IsHandleCreated checks pass from
	/// the start. The worker is a background thread, so an unfinished restart never keeps the
	/// process alive.
	/// </summary>
	private void ServiceRestartForm_Load(object sender, EventArgs e)
	{
		base.Icon = ThemeProvider.GetTheme().AppIcon;
		Thread thread = new Thread(new ThreadStart(this.RestartService));
		thread.IsBackground = true;
		thread.Name = StringLookup.cla(1249670758) + thread.ManagedThreadId.ToString();
		thread.Start();
	}

	/// <summary>
	/// Runs off the UI thread, so control changes go through Invoke. Each run ends in exactly one
	/// outcome: success, a launch error, or one of three failure reports, each with its own error
	/// number.
	/// </summary>
	private void RestartService()
	{
		try
		{
			this.ShowProgress();
			this.ShowMessage(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_Init);
			// A process with the service's name that exists but does not answer is not relaunched;
			// the polling loop below decides its fate.
			if (!this.IsServiceProcessRunning())
			{
				try
				{
					Process.Start(Ixledor.Library.Directories.Install(BuildInfo.CacheFolder) + StringLookup.cla(1249670776), StringLookup.cla(1249670746));
				}
				catch (Exception ex)
				{
					log.Error(StringLookup.cla(1249670660), ex);
					this.HideProgress();
					this.ShowCloseButton();
					this.ShowHelpButtons();
					// ReportError reinterprets this as uint: -821026810 becomes 3473940486.
					this.ReportError(unchecked((Ixledor.ErrorNumbers)(-821026810L)), ThemeProvider.GetTheme().NameLong + StringLookup.cla(1249670646));
					return;
				}
			}
			this.ShowMessage(string.Format(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_Restarting, ThemeProvider.GetTheme().NameLong));
			bool serviceAnswered = false;
			// At most 30 polls, each sleeping 1 s before connecting, so at least 30 s pass before
			// giving up.
			int maxPolls = 30;
			for (int i = 0; i < maxPolls; i++)
			{
				Thread.Sleep(1000);
				IxledorWCFClient ixledorWCFClient = null;
				try
				{
					try
					{
						ixledorWCFClient = new IxledorWCFClient();
						// Both calls must return; if either throws, the service counts as not
						// answering and the next poll starts.
						ixledorWCFClient.GetStatus();
						ixledorWCFClient.GetState();
						// After the first good answer there is a further 5 s wait before the
						// restart is announced.
						Thread.Sleep(5000);
						serviceAnswered = true;
						break;
					}
					catch (Exception)
					{
					}
				}
				finally
				{
					if (ixledorWCFClient != null)
					{
						// Close can throw on a faulted channel. Abort then tears it down, so no
						// client outlives its poll.
						try
						{
							ixledorWCFClient.Close();
							ixledorWCFClient = null;
						}
						catch (Exception)
						{
							ixledorWCFClient.Abort();
							ixledorWCFClient = null;
						}
					}
				}
			}
			if (serviceAnswered)
			{
				this.HideProgress();
				this.ShowCloseButton();
				this.ShowMessage(string.Format(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_Restarted, ThemeProvider.GetTheme().NameLong));
			}
			else if (!this.IsHelperRunning() || !this.IsDaemonRunning())
			{
				// Reached when the service never answered and the helper or the daemon process is
				// missing.
				this.HideProgress();
				this.ShowCloseButton();
				this.ShowHelpButtons();
				this.ReportError(unchecked((Ixledor.ErrorNumbers)(-821026813L)), string.Format(global::Ixledor.LibTongue.Properties.Resources.Failed, ThemeProvider.GetTheme().NameLong));
			}
			else
			{
				// Both processes exist but the service stays silent; the hang probe picks which of
				// two failures to report.
				this.ShowMessage(ThemeProvider.GetTheme().NameLong + StringLookup.cla(1249670574));
				if (this.IsNetworkingHung())
				{
					this.HideProgress();
					this.ShowCloseButton();
					this.ShowHelpButtons();
					this.ReportError(unchecked((Ixledor.ErrorNumbers)(-821026812L)), string.Format(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_WindowsNetworkingHung));
				}
				else
				{
					this.HideProgress();
					this.ShowCloseButton();
					this.ShowHelpButtons();
					this.ReportError(unchecked((Ixledor.ErrorNumbers)(-821026814L)), string.Format(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_NotResponding, ThemeProvider.GetTheme().NameLong));
				}
			}
		}
		catch (Exception ex)
		{
			// Any unexpected error closes the dialog, and FormClosed then brings back the main
			// window.
			log.Error(StringLookup.cla(1249670505), ex);
			try
			{
				base.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Invoke blocks this worker until the UI thread has run the action. The guard skips the call
	/// once the form is disposed, so a closed dialog does not make the worker throw.
	/// </summary>
	private void ShowHelpButtons()
	{
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(this.RevealHelpButtons));
		}
	}

	private void ShowCloseButton()
	{
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(this.RevealCloseButton));
		}
	}

	/// <summary>
	/// The code reaches the crash reporter even after the form is gone. lastError is kept for the
	/// support link.
	/// </summary>
	private void ReportError(Ixledor.ErrorNumbers errorNumber, string text)
	{
		ServiceRestartForm.ErrorReport report = new ServiceRestartForm.ErrorReport();
		report.Owner = this;
		report.Error = new global::Ixledor.Errors();
		report.Error.errorCode = unchecked((uint)errorNumber);
		report.Error.errorText = text;
		this.lastError = errorNumber;
		CrashReporter.ReportCode(report.Error.errorCode, report.Error.errorText);
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(report.Show));
		}
	}

	private void ShowMessage(string text)
	{
		ServiceRestartForm.MessageReport report = new ServiceRestartForm.MessageReport();
		report.Owner = this;
		report.Message = text;
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(report.Show));
		}
	}

	/// <summary>
	/// IsHung starts true, so the answer stays "hung" unless the probe changes it within the 10 s
	/// Join. A failed thread start also reads as hung.
	/// </summary>
	private bool IsNetworkingHung()
	{
		ServiceRestartForm.HangProbe probe = new ServiceRestartForm.HangProbe();
		probe.IsHung = true;
		try
		{
			Thread thread = new Thread(new ThreadStart(probe.Probe));
			thread.IsBackground = true;
			thread.Name = StringLookup.cla(1249670495) + thread.ManagedThreadId.ToString();
			thread.Start();
			thread.Join(10000);
		}
		catch (Exception ex)
		{
			log.Error(StringLookup.cla(1249670455), ex);
		}
		return probe.IsHung;
	}

	private void ShowProgress()
	{
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(this.RevealProgress));
		}
	}

	private void HideProgress()
	{
		if (this.IsHandleCreated && !this.IsDisposed)
		{
			base.Invoke(new ServiceRestartForm.UiAction(this.ConcealProgress));
		}
	}

	private bool IsServiceProcessRunning()
	{
		if (Process.GetProcessesByName(StringLookup.cla(1249670368)).Length != 0)
		{
			log.Debug(StringLookup.cla(1249670393));
			return true;
		}
		return false;
	}

	private bool IsHelperRunning()
	{
		return Process.GetProcessesByName(StringLookup.cla(1249670355)).Length != 0;
	}

	private bool IsDaemonRunning()
	{
		return Process.GetProcessesByName(StringLookup.cla(1249670315)).Length != 0;
	}

	/// <summary>
	/// Runs for every way of closing, including the worker's own Close after an error.
	/// </summary>
	private void ServiceRestartForm_FormClosed(object sender, FormClosedEventArgs e)
	{
		try
		{
			MainForm.GetInstance().SetServiceState(MainForm.ServiceState.Initializing);
			MainForm.GetInstance().ShowAndActivate();
		}
		catch (Exception ex)
		{
			log.Error(StringLookup.cla(1249670329), ex);
		}
	}

	/// <summary>
	/// The helper is started only when no process of that name runs. The dialog closes in both
	/// cases.
	/// </summary>
	private void GetHelpButton_Click(object sender, EventArgs e)
	{
		if (Process.GetProcessesByName(StringLookup.cla(1249670244)).Length == 0)
		{
			try
			{
				string fileName = Ixledor.Library.Directories.Install(BuildInfo.CacheFolder) + StringLookup.cla(1249670214);
				Process.Start(new ProcessStartInfo
				{
					FileName = fileName
				});
			}
			catch (Exception ex)
			{
				log.Error(StringLookup.cla(1249670181), ex);
			}
		}
		else
		{
			MessageBox.Show(global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_AlreadyRunning);
		}
		base.Close();
	}

	/// <summary>
	/// The last reported error goes into the link as uint. The modifier part is added only when the
	/// theme sets one.
	/// </summary>
	private void ViewMoreButton_Click(object sender, EventArgs e)
	{
		string urlmodifier = ThemeProvider.GetTheme().URLModifier;
		string text = string.Concat(new string[]
		{
			StringLookup.cla(1249654066),
			AppInfoProvider.dhi().akq,
			StringLookup.cla(1249649327),
			AppInfoProvider.dhi().akh,
			StringLookup.cla(1249670159),
			unchecked((uint)this.lastError).ToString(StringLookup.cla(1249670169)),
			string.IsNullOrEmpty(urlmodifier) ? string.Empty : (StringLookup.cla(1249665914) + urlmodifier)
		});
		if (!Ixledor.Library.Commands.LaunchUrl(text))
		{
			// The full URL is put in the message so it can still be opened by hand.
			ErrorReporter.ShowError(new global::Ixledor.Errors
			{
				errorText = global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_HelpFailed + text,
				errorCode = 3473940485U
			}, global::Ixledor.LibTongue.Properties.Resources.ServiceRestart_HelpFailedTitie, ServiceRestartForm.log, this);
		}
		base.Close();
	}

	private void CloseButton_Click(object sender, EventArgs e)
	{
		base.Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The buttons and the progress bar all start hidden, and the worker reveals them. The button
	/// panel flows right to left, so Close is the rightmost button. Row 1 is the only stretching
	/// row and stays empty, which pushes the buttons and progress bar to the bottom.
	/// </summary>
	private void InitializeComponent()
	{
		this.layoutPanel = new TableLayoutPanel();
		this.progressBar = new ProgressBar();
		this.messageLabel = new Label();
		this.buttonPanel = new FlowLayoutPanel();
		this.closeButton = new Button();
		this.getHelpButton = new Button();
		this.viewMoreButton = new Button();
		this.layoutPanel.SuspendLayout();
		this.buttonPanel.SuspendLayout();
		base.SuspendLayout();
		this.layoutPanel.AutoSize = true;
		this.layoutPanel.ColumnCount = 1;
		this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		this.layoutPanel.Controls.Add(this.progressBar, 0, 3);
		this.layoutPanel.Controls.Add(this.messageLabel, 0, 0);
		this.layoutPanel.Controls.Add(this.buttonPanel, 0, 2);
		this.layoutPanel.Dock = DockStyle.Fill;
		this.layoutPanel.Location = new Point(0, 0);
		this.layoutPanel.Name = StringLookup.cla(1249655714);
		this.layoutPanel.RowCount = 4;
		this.layoutPanel.RowStyles.Add(new RowStyle());
		this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		this.layoutPanel.RowStyles.Add(new RowStyle());
		this.layoutPanel.RowStyles.Add(new RowStyle());
		this.layoutPanel.Size = new Size(487, 249);
		this.layoutPanel.TabIndex = 0;
		this.progressBar.Dock = DockStyle.Fill;
		this.progressBar.Location = new Point(12, 201);
		this.progressBar.Margin = new Padding(12);
		this.progressBar.Name = StringLookup.cla(1249670118);
		this.progressBar.Size = new Size(463, 36);
		this.progressBar.Style = ProgressBarStyle.Marquee;
		this.progressBar.TabIndex = 5;
		this.progressBar.Visible = false;
		this.messageLabel.AutoSize = true;
		this.messageLabel.Font = new Font(Fonts.DefaultFont, 10f);
		this.messageLabel.Location = new Point(3, 0);
		this.messageLabel.Name = StringLookup.cla(1249655632);
		this.messageLabel.Size = new Size(80, 16);
		this.messageLabel.TabIndex = 0;
		this.messageLabel.Text = string.Empty;
		this.buttonPanel.AutoSize = true;
		this.buttonPanel.Controls.Add(this.closeButton);
		this.buttonPanel.Controls.Add(this.getHelpButton);
		this.buttonPanel.Controls.Add(this.viewMoreButton);
		this.buttonPanel.Dock = DockStyle.Fill;
		this.buttonPanel.FlowDirection = FlowDirection.RightToLeft;
		this.buttonPanel.Location = new Point(0, 157);
		this.buttonPanel.Margin = new Padding(0);
		this.buttonPanel.Name = StringLookup.cla(1249670132);
		this.buttonPanel.Size = new Size(487, 32);
		this.buttonPanel.TabIndex = 6;
		this.closeButton.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold);
		this.closeButton.Location = new Point(409, 3);
		this.closeButton.Name = StringLookup.cla(1249670095);
		this.closeButton.Size = new Size(75, 23);
		this.closeButton.TabIndex = 2;
		this.closeButton.Text = Ixledor.LibTongue.Properties.Resources.Close;
		this.closeButton.UseVisualStyleBackColor = true;
		this.closeButton.Visible = false;
		this.closeButton.Click += new EventHandler(this.CloseButton_Click);
		this.getHelpButton.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold);
		this.getHelpButton.Location = new Point(328, 3);
		this.getHelpButton.Name = StringLookup.cla(1249670109);
		this.getHelpButton.Size = new Size(75, 23);
		this.getHelpButton.TabIndex = 0;
		this.getHelpButton.Text = Ixledor.LibTongue.Properties.Resources.ServiceRestart_GetHelp;
		this.getHelpButton.UseVisualStyleBackColor = true;
		this.getHelpButton.Visible = false;
		this.getHelpButton.Click += new EventHandler(this.GetHelpButton_Click);
		this.viewMoreButton.AutoSize = true;
		this.viewMoreButton.Font = new Font(Fonts.DefaultFont, 9f, FontStyle.Bold);
		this.viewMoreButton.Location = new Point(165, 3);
		this.viewMoreButton.Name = StringLookup.cla(1249670066);
		this.viewMoreButton.Size = new Size(157, 26);
		this.viewMoreButton.TabIndex = 1;
		this.viewMoreButton.Text = Ixledor.LibTongue.Properties.Resources.ServiceRestart_ViewMore;
		this.viewMoreButton.UseVisualStyleBackColor = true;
		this.viewMoreButton.Visible = false;
		this.viewMoreButton.Click += new EventHandler(this.ViewMoreButton_Click);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(487, 249);
		base.Controls.Add(this.layoutPanel);
		this.DoubleBuffered = true;
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringLookup.cla(1249670023);
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = StringLookup.cla(1249670023);
		this.TopMost = true;
		base.FormClosed += new FormClosedEventHandler(this.ServiceRestartForm_FormClosed);
		base.Load += new EventHandler(this.ServiceRestartForm_Load);
		this.layoutPanel.ResumeLayout(false);
		this.layoutPanel.PerformLayout();
		this.buttonPanel.ResumeLayout(false);
		this.buttonPanel.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private void RevealHelpButtons()
	{
		this.getHelpButton.Visible = true;
		this.viewMoreButton.Visible = true;
	}

	private void RevealCloseButton()
	{
		this.closeButton.Visible = true;
	}

	private void RevealProgress()
	{
		this.progressBar.Visible = true;
	}

	private void ConcealProgress()
	{
		this.progressBar.Visible = false;
	}

	private Ixledor.ErrorNumbers lastError;

	private IContainer components;

	private TableLayoutPanel layoutPanel;

	private Label messageLabel;

	private ProgressBar progressBar;

	private FlowLayoutPanel buttonPanel;

	private Button getHelpButton;

	private Button viewMoreButton;

	private Button closeButton;

	private static readonly ILog log = LogManager.GetLogger(typeof(ServiceRestartForm));

	private sealed partial class HangProbe
	{
		public bool IsHung;
	}

	private sealed partial class ErrorReport
	{
		public global::Ixledor.Errors Error;

		public ServiceRestartForm Owner;
	}

	private sealed partial class MessageReport
	{
		public string Message;

		public ServiceRestartForm Owner;
	}

	private delegate void UiAction();
}
