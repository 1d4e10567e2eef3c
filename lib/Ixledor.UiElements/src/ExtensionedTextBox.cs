using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A text box whose text always carries a fixed extension, at its end or, after
    /// SetPrepend(true), at its start. Text set from code gets the extension added when it lacks
    /// it. An edit by the user that would damage the extension is undone and raises
    /// ExtensionViolationAttempt. An empty extension leaves the text as it is.
    /// </summary>
    public class ExtensionedTextBox : TextBox
    {
        public delegate void ExtensionViolation();

        public event ExtensionViolation ExtensionViolationAttempt;

        private const int WM_PAINT = 0x000F;
        private string extension = string.Empty;
        private bool prepend;
        private bool updating;
        private string lastText = string.Empty;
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

        public Color TextColor
        {
            get
            {
                return this.ForeColor;
            }
            set
            {
                this.ForeColor = value;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                SetTextQuietly(Decorate(value ?? string.Empty));
            }
        }

        public void SetExtension(string newExtension)
        {
            string plain = Strip(base.Text);
            extension = newExtension ?? string.Empty;
            SetTextQuietly(Decorate(plain));
        }

        public void SetPrepend(bool newPrepend)
        {
            string plain = Strip(base.Text);
            prepend = newPrepend;
            SetTextQuietly(Decorate(plain));
        }

        private bool HasExtension(string text)
        {
            return extension.Length == 0 || (prepend ? text.StartsWith(extension) : text.EndsWith(extension));
        }

        private string Strip(string text)
        {
            if (extension.Length == 0 || !HasExtension(text))
            {
                return text;
            }
            return prepend ? text.Substring(extension.Length) : text.Substring(0, text.Length - extension.Length);
        }

        private string Decorate(string text)
        {
            if (HasExtension(text))
            {
                return text;
            }
            return prepend ? extension + text : text + extension;
        }

        private void SetTextQuietly(string text)
        {
            updating = true;
            try
            {
                base.Text = text;
            }
            finally
            {
                updating = false;
            }
            lastText = base.Text;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            if (!updating && !HasExtension(base.Text))
            {
                // The user's edit reached the extension: the text before the edit comes back.
                SetTextQuietly(lastText);
                this.SelectionStart = prepend ? extension.Length : System.Math.Max(0, base.Text.Length - extension.Length);
                if (ExtensionViolationAttempt != null)
                {
                    ExtensionViolationAttempt();
                }
                return;
            }
            lastText = base.Text;
            base.OnTextChanged(e);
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
