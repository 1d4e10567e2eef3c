using System.Windows.Forms;
using Ixledor.UiElements;

/// <summary>
/// The two client lists of the clients tab: the connected clients (GetReDraw) and those seen
/// before (GetReDrawRedundant), one ClientStatusBox a client. Work on both holds lockAdapter.
/// </summary>
internal sealed class ReDraw
{
    public static readonly object lockAdapter = new object();

    private static ReDraw instance;

    private readonly ListPanel connected = NewList();
    private readonly ListPanel history = NewList();

    public static ReDraw GetTotalReDraw()
    {
        lock (lockAdapter)
        {
            return instance ?? (instance = new ReDraw());
        }
    }

    public ListPanel GetReDraw()
    {
        return connected;
    }

    public ListPanel GetReDrawRedundant()
    {
        return history;
    }

    public int getObjectCount()
    {
        return connected.Controls.Count;
    }

    public int getRedundantObjectCount()
    {
        return history.Controls.Count;
    }

    private static ListPanel NewList()
    {
        ListPanel list = new ListPanel();
        list.AutoSize = true;
        list.ColumnCount = 1;
        list.Dock = DockStyle.Top;
        list.Sorted = true;
        return list;
    }
}

/// <summary>The client lists by the state of their clients.</summary>
internal static class ClientLists
{
    public static ListPanel GetConnectedPanel()
    {
        return ReDraw.GetTotalReDraw().GetReDraw();
    }

    public static ListPanel GetHistoryPanel()
    {
        return ReDraw.GetTotalReDraw().GetReDrawRedundant();
    }
}
