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
        // The form sizes itself to a flow of the texts over the button (Mono gives a docked
        // layout in a self-sizing form no width).
        FlowLayoutPanel layout = new FlowLayoutPanel();
        layout.FlowDirection = FlowDirection.TopDown;
        layout.AutoSize = true;
        layout.Padding = new Padding(12);
        Label about = new Label();
        about.AutoSize = true;
        about.Text = theme.NameLong + Environment.NewLine + theme.NameLicenseDisplay + Environment.NewLine + AppInfoProvider.dhi().dhm();
        Button close = new Button();
        close.Text = Ixledor.LibTongue.Properties.Resources.Close;
        close.Click += (sender, e) => Close();
        layout.Controls.Add(about);
        layout.Controls.Add(close);
        this.Controls.Add(layout);
        this.AcceptButton = close;
    }
}
