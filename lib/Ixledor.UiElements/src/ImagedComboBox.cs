using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// One entry of an ImagedComboBox: the text shown, an optional icon drawn before it and the
    /// caller's own value in Tag.
    /// </summary>
    public class ImagedComboBoxItem
    {
        public ImagedComboBoxItem()
        {
        }

        public ImagedComboBoxItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public Image Icon { get; set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }

    /// <summary>
    /// A combo box of ImagedComboBoxItem entries. In an owner-draw mode each entry is drawn as its
    /// icon followed by its text; a BorderColor other than Empty is drawn round the box.
    /// </summary>
    public class ImagedComboBox : ComboBox
    {
        private const int WM_PAINT = 0x000F;
        private Color borderColor = Color.Empty;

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

        public new ImagedComboBoxItem SelectedItem
        {
            get
            {
                return base.SelectedItem as ImagedComboBoxItem;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            int height = this.Font.Height;
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                ImagedComboBoxItem item = Items[e.Index] as ImagedComboBoxItem;
                if (item != null && item.Icon != null)
                {
                    height = System.Math.Max(height, item.Icon.Height);
                }
            }
            e.ItemHeight = height + 4;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object entry = Items[e.Index];
                ImagedComboBoxItem item = entry as ImagedComboBoxItem;
                Rectangle bounds = e.Bounds;
                int textLeft = bounds.Left + 2;
                if (item != null && item.Icon != null)
                {
                    int size = bounds.Height - 4;
                    e.Graphics.DrawImage(item.Icon, new Rectangle(bounds.Left + 2, bounds.Top + 2, size, size));
                    textLeft += size + 4;
                }
                Rectangle textBounds = new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height);
                TextRenderer.DrawText(e.Graphics, entry.ToString(), e.Font, textBounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && !borderColor.IsEmpty)
            {
                using (Graphics graphics = Graphics.FromHwnd(this.Handle))
                using (Pen pen = new Pen(borderColor))
                {
                    graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }
    }
}
