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

    /// <summary>
    /// Lays the row out: the header (icon, name, address and the access icons, which show while
    /// an access is off) above the details that refreshThin fills; the row grows with them.
    /// </summary>
    private void AddRowControls()
    {
        pxIcon.Size = new Size(32, 32);
        pxIcon.SizeMode = PictureBoxSizeMode.Zoom;
        pxActionAccessInternet.Size = pxActionAccessLocal.Size = new Size(16, 16);
        pxActionAccessInternet.Anchor = pxActionAccessLocal.Anchor = AnchorStyles.Left;
        lblAlias.AutoSize = lbl_IPAddress.AutoSize = true;
        lblAlias.Anchor = lbl_IPAddress.Anchor = AnchorStyles.Left;
        lblAlias.Font = new Font(Ixledor.UiElements.Fonts.DefaultFont, 9, FontStyle.Bold);
        FlowLayoutPanel header = new FlowLayoutPanel();
        header.AutoSize = true;
        header.WrapContents = false;
        header.Controls.AddRange(new Control[] { pxIcon, lblAlias, lbl_IPAddress, pxActionAccessInternet, pxActionAccessLocal });
        peerPanel.Add(header);
        // Docking starts with the last control added, so the header added last sits on top.
        Controls.Add(tblTabs);
        Controls.Add(peerPanel);
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }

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
