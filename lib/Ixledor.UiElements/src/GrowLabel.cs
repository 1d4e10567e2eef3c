using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A label that keeps its width and grows or shrinks in height so its wrapped text fits.
    /// AutoSize stays off, because an auto-sized label would grow in width instead.
    /// </summary>
    public class GrowLabel : Label
    {
        private bool growing;

        public GrowLabel()
        {
            base.AutoSize = false;
        }

        public override bool AutoSize
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        private void ResizeLabel()
        {
            if (growing)
            {
                return;
            }
            try
            {
                growing = true;
                Size size = TextRenderer.MeasureText(this.Text, this.Font, new Size(this.ClientSize.Width, int.MaxValue), TextFormatFlags.WordBreak);
                this.Height = size.Height + this.Padding.Vertical;
            }
            finally
            {
                growing = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ResizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ResizeLabel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeLabel();
        }
    }
}
