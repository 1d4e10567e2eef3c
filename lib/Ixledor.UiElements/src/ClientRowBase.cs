using System;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// Base of one client's row in the client lists. The row keeps the client's data in Tag. A
    /// double click activates the row (OnRowActivated); ReinitializeRow rebuilds its display from
    /// the data and is extended by the concrete row.
    /// </summary>
    public class ClientRowBase : UserControl
    {
        public ClientRowBase(object data)
        {
            this.Tag = data;
            this.DoubleClick += new EventHandler(OnRowActivated);
        }

        internal virtual void ReinitializeRow()
        {
            this.PerformLayout();
        }

        protected virtual void OnRowActivated(object sender, EventArgs e)
        {
        }
    }
}
