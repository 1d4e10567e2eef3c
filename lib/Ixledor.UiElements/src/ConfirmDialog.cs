using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// What the person chose in a ConfirmDialog: dialogResult is the button (OK or Cancel) and
    /// dontShowAgain is true when "Don't show this again" was ticked.
    /// </summary>
    public sealed class WarningDialogResult
    {
        public bool dontShowAgain;

        public DialogResult dialogResult;
    }

    /// <summary>
    /// A warning that asks to go on (OK) or stop (Cancel), with a box to hide the warning from
    /// then on. Show blocks until the dialog is closed; it may be called from a worker thread.
    /// </summary>
    public sealed class ConfirmDialog : IxledorForm
    {
        private readonly CheckBox dontShowAgain = new CheckBox();

        private ConfirmDialog(string title, string message)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = true;
            this.TopMost = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.AutoSize = true;
            layout.ColumnCount = 1;
            layout.Padding = new Padding(12);
            Label messageLabel = new Label();
            messageLabel.AutoSize = true;
            messageLabel.MaximumSize = new Size(400, 0);
            messageLabel.Text = message;
            dontShowAgain.AutoSize = true;
            dontShowAgain.Text = "Don't show this again";
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Anchor = AnchorStyles.Right;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(messageLabel);
            layout.Controls.Add(dontShowAgain);
            layout.Controls.Add(buttons);
            this.Controls.Add(layout);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        public static WarningDialogResult Show(string title, string message)
        {
            using (ConfirmDialog dialog = new ConfirmDialog(title, message))
            {
                WarningDialogResult result = new WarningDialogResult();
                result.dialogResult = dialog.ShowDialog();
                result.dontShowAgain = dialog.dontShowAgain.Checked;
                return result;
            }
        }
    }
}
