using System.Drawing;
using System.Windows.Forms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>The members of ClientRow that its other file calls: its data, labels, icons and locks.</summary>
internal sealed partial class ClientRow
{
    private const string fileName = "ClientRow";
    private const string nullString = "(null)";
    private static readonly object lockNames = new object();

    private readonly ToolTip toolTip = new ToolTip();
    private readonly PictureBox pxIcon = new PictureBox();
    private readonly PictureBox pxActionAccessLocal = new PictureBox();
    private readonly PictureBox pxActionAccessInternet = new PictureBox();
    private readonly Label lblAlias = new Label();
    private readonly Label lbl_IPAddress = new Label();

    private delegate void RowAction();

    /// <summary>The client this row shows, kept in Tag.</summary>
    private IxledorNOWClientData client
    {
        get { return GetClientData(); }
    }

    private void setSelected(bool selected)
    {
        BackColor = selected ? SystemColors.Highlight : Color.Transparent;
    }

    /// <summary>A row that has been disposed no longer acts.</summary>
    private bool isDead()
    {
        return IsDisposed || Disposing;
    }

    private sealed partial class RowWorker
    {
        /// <summary>Takes the removed client's box out of its list, on the UI thread.</summary>
        public void Run()
        {
            if (statusBox.IsHandleCreated && !statusBox.IsDisposed)
            {
                statusBox.BeginInvoke(new MethodInvoker(() => statusBox.Data().wantToRemoveRow(row.GetClientData())));
            }
        }
    }
}
