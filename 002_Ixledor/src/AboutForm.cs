using System;
using System.Drawing;
using System.Windows.Forms;
using Ixledor.UiElements;

/// <summary>The About window: the product's name, edition and version.</summary>
internal sealed class AboutForm : IxledorForm
{
    public AboutForm()
    {
        IxledorTheme.HotspotTheme.Theme theme = ThemeProvider.GetTheme();
        this.Text = theme.NameLong;
        this.Icon = theme.AppIcon;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.Padding = new Padding(12);
        Label about = new Label();
        about.AutoSize = true;
        about.Dock = DockStyle.Top;
        about.Text = theme.NameLong + Environment.NewLine + theme.NameLicenseDisplay + Environment.NewLine + AppInfoProvider.dhi().dhm();
        Button close = new Button();
        close.Text = Ixledor.LibTongue.Properties.Resources.Close;
        close.Dock = DockStyle.Bottom;
        close.Click += (sender, e) => Close();
        this.Controls.Add(about);
        this.Controls.Add(close);
        this.AcceptButton = close;
    }
}
