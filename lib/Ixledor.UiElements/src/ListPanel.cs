using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A one-column list of controls, one row each, grown by Add. With Sorted, a control that can
    /// compare itself (IComparable) is placed before the first row it sorts ahead of. A BorderColor
    /// other than Empty draws a line round the list.
    /// </summary>
    public class ListPanel : TableLayoutPanel
    {
        private Color borderColor = Color.Empty;

        public ListPanel()
        {
            this.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
        }

        public bool Sorted { get; set; }

        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        public void Add(Control control)
        {
            this.Controls.Add(control);
        }

        /// <summary>Redraws the given row at once, after its contents changed.</summary>
        public void Update(Control row)
        {
            row.Invalidate(true);
            row.Update();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            IComparable added = e.Control as IComparable;
            if (!Sorted || added == null)
            {
                return;
            }
            for (int index = 0; index < this.Controls.Count; index++)
            {
                Control other = this.Controls[index];
                if (other != e.Control && other is IComparable && added.CompareTo(other) < 0)
                {
                    this.Controls.SetChildIndex(e.Control, index);
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!borderColor.IsEmpty)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
            }
        }
    }
}
