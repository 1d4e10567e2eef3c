using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixledor.UiElements;

public sealed partial class InstallerForm : IxledorForm
{
    private System.IO.TextWriter consoleWriter;

    private string arguments;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.TableLayoutPanel layoutPanel;

    private System.Windows.Forms.RadioButton checkDriverRadio;

    private System.Windows.Forms.Button startButton;

    private System.Windows.Forms.RichTextBox outputBox;

    private System.Windows.Forms.Label driversLabel;

    private System.Windows.Forms.Label installedDriversLabel;

    private System.Windows.Forms.RadioButton signDriverRadio;

    public InstallerForm(string arguments = "")
    {
        this.arguments = arguments;
        InitializeComponent();
        // Console output is redirected into outputBox, so text written on the worker thread shows
        // in the window. It has to follow InitializeComponent, because outputBox does not exist
        // before it.
        consoleWriter = new RichTextBoxWriter(outputBox);
        System.Console.SetOut(consoleWriter);
    }

    private void StartButton_Click(object sender, EventArgs e)
    {
        InstallContext context = new InstallContext();
        context.Owner = this;
        startButton.Enabled = false;
        outputBox.Text = string.Empty;
        context.Arguments = string.Empty;
        if (signDriverRadio.Checked) {
            context.Arguments = StringResolver.GetString(241968613);
        }

        if (checkDriverRadio.Checked) {
            // If both radios were checked, the check option would win because it is assigned last.
            // With neither checked, Arguments stays empty.
            context.Arguments = StringResolver.GetString(241968407);
        }

        // The work runs on its own thread so the form stays responsive. The button was disabled
        // beforehand so a second click cannot start another run.
        new System.Threading.Thread(new System.Threading.ThreadStart(context.Run)).Start();
    }

    private void Form_Load(object sender, EventArgs e)
    {
        List<DriverSwitcher.Installer.kj> drivers = DriverSwitcher.Installer.GetInstalledDrivers();
        // With no drivers, the label gets the fixed text and nothing is joined.
        if (drivers.Count == 0) {
            installedDriversLabel.Text = StringResolver.GetString(241968391);
            return;
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (DriverSwitcher.Installer.kj driver in drivers)
        {
            builder.Append(DriverSwitcher.Installer.DriverDescription(driver));
            // Every description is followed by ';', including the last one, e.g. "A;B;".
            builder.Append(';');
        }

        installedDriversLabel.Text = builder.ToString();
    }

    private void Form_Closing(object sender, FormClosingEventArgs e)
    {
        // On close, Console is pointed back at standard output with AutoFlush on, so later writes
        // do not reach the closed form's RichTextBox.
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) {AutoFlush = true});
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        layoutPanel = new System.Windows.Forms.TableLayoutPanel();
        checkDriverRadio = new System.Windows.Forms.RadioButton();
        startButton = new System.Windows.Forms.Button();
        outputBox = new System.Windows.Forms.RichTextBox();
        driversLabel = new System.Windows.Forms.Label();
        installedDriversLabel = new System.Windows.Forms.Label();
        signDriverRadio = new System.Windows.Forms.RadioButton();
        layoutPanel.SuspendLayout();
        SuspendLayout();
        layoutPanel.AutoSize = true;
        layoutPanel.ColumnCount = 2;
        layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        layoutPanel.Controls.Add(signDriverRadio, 0, 1);
        layoutPanel.Controls.Add(checkDriverRadio, 0, 2);
        layoutPanel.Controls.Add(startButton, 0, 5);
        layoutPanel.Controls.Add(outputBox, 1, 1);
        layoutPanel.Controls.Add(driversLabel, 0, 0);
        layoutPanel.Controls.Add(installedDriversLabel, 1, 0);
        layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        layoutPanel.Location = new System.Drawing.Point(0, 0);
        layoutPanel.Name = StringResolver.GetString(241968394);
        layoutPanel.Padding = new System.Windows.Forms.Padding(3);
        layoutPanel.RowCount = 7;
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        layoutPanel.Size = new System.Drawing.Size(507, 175);
        layoutPanel.TabIndex = 0;
        checkDriverRadio.AutoSize = true;
        checkDriverRadio.Location = new System.Drawing.Point(6, 42);
        checkDriverRadio.Name = StringResolver.GetString(241968418);
        checkDriverRadio.Size = new System.Drawing.Size(65, 17);
        checkDriverRadio.TabIndex = 3;
        checkDriverRadio.TabStop = true;
        checkDriverRadio.Text = StringResolver.GetString(241968476);
        checkDriverRadio.UseVisualStyleBackColor = true;
        startButton.Dock = System.Windows.Forms.DockStyle.Bottom;
        startButton.Location = new System.Drawing.Point(6, 146);
        startButton.Name = StringResolver.GetString(241968460);
        startButton.Size = new System.Drawing.Size(135, 23);
        startButton.TabIndex = 4;
        startButton.Text = StringResolver.GetString(241968497);
        startButton.UseVisualStyleBackColor = true;
        startButton.Click += StartButton_Click;
        outputBox.BackColor = System.Drawing.SystemColors.Window;
        outputBox.Dock = System.Windows.Forms.DockStyle.Fill;
        outputBox.Location = new System.Drawing.Point(147, 19);
        outputBox.Name = StringResolver.GetString(241968487);
        outputBox.ReadOnly = true;
        layoutPanel.SetRowSpan(outputBox, 5);
        outputBox.Size = new System.Drawing.Size(354, 150);
        outputBox.TabIndex = 5;
        outputBox.Text = string.Empty;
        driversLabel.AutoSize = true;
        driversLabel.Location = new System.Drawing.Point(6, 3);
        driversLabel.Name = StringResolver.GetString(241968278);
        driversLabel.Size = new System.Drawing.Size(127, 13);
        driversLabel.TabIndex = 6;
        driversLabel.Text = StringResolver.GetString(241968283);
        installedDriversLabel.AutoSize = true;
        installedDriversLabel.Location = new System.Drawing.Point(147, 3);
        installedDriversLabel.Name = StringResolver.GetString(241968294);
        installedDriversLabel.Size = new System.Drawing.Size(33, 13);
        installedDriversLabel.TabIndex = 7;
        installedDriversLabel.Text = StringResolver.GetString(241968391);
        signDriverRadio.AutoSize = true;
        signDriverRadio.Location = new System.Drawing.Point(6, 19);
        signDriverRadio.Name = StringResolver.GetString(241968339);
        signDriverRadio.Size = new System.Drawing.Size(52, 17);
        signDriverRadio.TabIndex = 8;
        signDriverRadio.TabStop = true;
        signDriverRadio.Text = StringResolver.GetString(241968335);
        signDriverRadio.UseVisualStyleBackColor = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(507, 175);
        Controls.Add(layoutPanel);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringResolver.GetString(241968369);
        Text = StringResolver.GetString(241968357);
        Load += Form_Load;
        FormClosing += Form_Closing;
        layoutPanel.ResumeLayout(false);
        layoutPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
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
            ComponentSupport.RegisterSite(value);
        }
    }

    private sealed partial class InstallContext
    {
        public string Arguments;

        public InstallerForm Owner;
    }

    private sealed class ThreadState
    {
        public int Attempt;

        public InstallContext Context;
    }

    private delegate void WorkerCallback();
}
