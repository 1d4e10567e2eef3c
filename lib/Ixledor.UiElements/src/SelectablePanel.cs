using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A panel that can take the focus, so Focus() moves it away from an edit box and the mouse
    /// wheel scrolls the panel.
    /// </summary>
    public class SelectablePanel : Panel
    {
        public SelectablePanel()
        {
            SetStyle(ControlStyles.Selectable, true);
            this.TabStop = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            base.OnMouseDown(e);
        }
    }
}
