using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A picture that acts as a button: it shows RestImage, HoverImage while the mouse is over it,
    /// PressedImage while the left button is down and DisabledImage (when set) while disabled.
    /// ActiveImage is kept for the caller, which shows it for a busy state. With UseNativeDraw the
    /// picture is left to the PictureBox as it is (an animated image keeps playing) and the mouse
    /// no longer swaps images.
    /// </summary>
    public class PictureButton : PictureBox
    {
        public Image ActiveImage { get; set; }

        public Image HoverImage { get; set; }

        public Image PressedImage { get; set; }

        public Image RestImage { get; set; }

        public Image DisabledImage { get; set; }

        public bool UseNativeDraw { get; set; }

        private void Show(Image image)
        {
            if (!UseNativeDraw && Enabled && image != null)
            {
                this.Image = image;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Show(HoverImage);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Show(RestImage);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Show(PressedImage);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Show(ClientRectangle.Contains(e.Location) ? HoverImage : RestImage);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!Enabled && DisabledImage != null)
            {
                this.Image = DisabledImage;
            }
            else
            {
                Show(RestImage);
            }
        }
    }
}
