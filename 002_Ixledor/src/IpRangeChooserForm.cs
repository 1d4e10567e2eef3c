using System;
using System.Windows.Forms;
using Ixledor;
using Ixledor.LibTongue.Properties;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;

/// <summary>
/// Sets the hotspot's address range: the address the hotspot takes, from which the clients get
/// theirs (empty for the service's default). OK sends it to the service.
/// </summary>
internal sealed class IpRangeChooserForm : IxledorForm
{
    private readonly TextBox range = new TextBox();

    public IpRangeChooserForm()
    {
        this.Text = Resources.MainMenu_ConstructSettingsMenu_Set_DHCP_Range;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        FlowLayoutPanel layout = new FlowLayoutPanel();
        layout.AutoSize = true;
        layout.Padding = new Padding(12);
        range.Width = 150;
        range.Text = MainForm.GetInstance().GetLastKnownName();
        Button ok = new Button();
        ok.Text = Resources.OK;
        ok.Click += new EventHandler(OnOkClick);
        Button cancel = new Button();
        cancel.Text = Resources.Cancel;
        cancel.DialogResult = DialogResult.Cancel;
        layout.Controls.Add(range);
        layout.Controls.Add(ok);
        layout.Controls.Add(cancel);
        this.Controls.Add(layout);
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        IxledorWCFClient client = null;
        try
        {
            client = new IxledorWCFClient();
            ActionResult result = client.SetIPRange(range.Text.Trim());
            if (!result.res)
            {
                ErrorReporter.ShowError(result.err, Resources.Error, null, this);
                return;
            }
            MainForm.GetInstance().RefreshFromService();
            this.DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            ErrorReporter.ShowErrorForException(new Errors { errorText = Resources.ErrorNumbers_UI_SERVICE_COMMUNICATION, errorCode = 3473940482u }, Resources.Error, null, ex, this);
        }
        finally
        {
            if (client != null)
            {
                client.Abort();
            }
        }
    }
}
