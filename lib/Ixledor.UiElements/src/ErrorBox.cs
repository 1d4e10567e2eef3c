using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The error icon beside a setting. SetError puts the message in its tooltip; with a link,
    /// the icon shows a hand cursor and a click opens the link.
    /// </summary>
    public class ErrorBox : PictureBox
    {
        private readonly ToolTip toolTip = new ToolTip();
        private string link;

        public void SetError(string text, string link)
        {
            toolTip.SetToolTip(this, text);
            this.link = string.IsNullOrWhiteSpace(link) ? null : link;
            this.Cursor = this.link == null ? Cursors.Default : Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (link != null)
            {
                try
                {
                    Process.Start(link);
                }
                catch (Exception)
                {
                    // No program to open the link with: the tooltip still shows the message.
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
