using System;
using System.Windows.Forms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>
/// One client in a client list: it holds the client's row (GetView), which it opens when the
/// client is connected. The row asks it (Data) to remove the client.
/// </summary>
internal sealed class ClientStatusBox : Panel, IComparable
{
    private readonly ClientRow view;

    public ClientStatusBox(IxledorNOWClientData data)
    {
        this.AutoSize = true;
        this.Dock = DockStyle.Top;
        view = new ClientRow(data);
        view.Dock = DockStyle.Top;
        this.Controls.Add(view);
    }

    public ClientRow GetView()
    {
        return view;
    }

    public ClientStatusBox Data()
    {
        return this;
    }

    public void SetState(ClientState state)
    {
        view.SetDetailsVisible(state == ClientState.Connected);
    }

    public void SyncOpenState()
    {
        SetState(view.GetClientData().state);
    }

    public void wantToRemoveRow(IxledorNOWClientData client)
    {
        if (this.Parent != null)
        {
            this.Parent.Controls.Remove(this);
        }
    }

    public int CompareTo(object other)
    {
        ClientStatusBox box = other as ClientStatusBox;
        return box == null ? -1 : view.CompareTo(box.view);
    }
}
