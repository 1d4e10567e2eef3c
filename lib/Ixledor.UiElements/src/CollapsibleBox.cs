using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A box with a header (Panel1, with the expander button at its right) over a body (Panel2).
    /// Open shows or hides the body and the box takes the header's height plus, when open, the
    /// body's preferred height. Each change of Open raises Opened. With ExpandOnDrag, dragging
    /// something over the header opens the box.
    /// </summary>
    public class CollapsibleBox : UserControl
    {
        public delegate void OpenedHandler(CollapsibleBox box, bool open);

        public event OpenedHandler Opened;

        protected PictureButton bttnExpander;

        private readonly Panel header;
        private readonly Panel panel1;
        private readonly Panel panel2;
        private bool open = true;
        private int headerHeight = 30;
        private Color bgColor = Color.White;
        private Color borderColor = Color.Empty;
        private Color headerBorderColor = Color.Empty;

        public CollapsibleBox()
        {
            panel1 = new Panel();
            panel1.Dock = DockStyle.Fill;
            panel1.DragEnter += new DragEventHandler(Header_DragEnter);
            bttnExpander = new PictureButton();
            bttnExpander.Dock = DockStyle.Right;
            bttnExpander.Width = 40;
            bttnExpander.SizeMode = PictureBoxSizeMode.CenterImage;
            bttnExpander.Cursor = Cursors.Hand;
            bttnExpander.Click += new EventHandler(Expander_Click);
            header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = headerHeight;
            header.Paint += new PaintEventHandler(Header_Paint);
            // Docking runs from the last control added, so the fill control is added first.
            header.Controls.Add(panel1);
            header.Controls.Add(bttnExpander);
            panel2 = new Panel();
            panel2.Dock = DockStyle.Fill;
            panel2.Layout += new LayoutEventHandler(Body_Layout);
            this.Padding = new Padding(1);
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(panel2);
            this.Controls.Add(header);
            setExpanderImages(open);
        }

        public Panel Panel1
        {
            get
            {
                return panel1;
            }
        }

        public Panel Panel2
        {
            get
            {
                return panel2;
            }
        }

        public bool Open
        {
            get
            {
                return open;
            }
            set
            {
                bool changed = open != value;
                open = value;
                panel2.Visible = value;
                setExpanderImages(value);
                UpdateHeight();
                if (changed && Opened != null)
                {
                    Opened(this, value);
                }
            }
        }

        public bool ExpandOnDrag { get; set; }

        public int HeaderHeight
        {
            get
            {
                return headerHeight;
            }
            set
            {
                headerHeight = value;
                header.Height = value;
                UpdateHeight();
            }
        }

        public Color BGColor
        {
            get
            {
                return bgColor;
            }
            set
            {
                bgColor = value;
                Invalidate();
            }
        }

        public Color HeaderColor
        {
            get
            {
                return header.BackColor;
            }
            set
            {
                header.BackColor = value;
            }
        }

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

        public Color HeaderBorderColor
        {
            get
            {
                return headerBorderColor;
            }
            set
            {
                headerBorderColor = value;
                header.Invalidate();
            }
        }

        public void EnableBttnExpander()
        {
            bttnExpander.Enabled = true;
        }

        public void DisableBttnExpander()
        {
            bttnExpander.Enabled = false;
        }

        /// <summary>
        /// Puts the expander images for the open (true) or closed state on bttnExpander. The base
        /// box has no images of its own; a themed box overrides this.
        /// </summary>
        protected virtual void setExpanderImages(bool expanded)
        {
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int height = this.Padding.Vertical + headerHeight;
            if (open)
            {
                height += panel2.GetPreferredSize(new Size(this.Width - this.Padding.Horizontal, 0)).Height;
            }
            return new Size(this.Width, height);
        }

        private void UpdateHeight()
        {
            int height = GetPreferredSize(Size.Empty).Height;
            if (this.Height != height)
            {
                this.Height = height;
            }
        }

        private void Body_Layout(object sender, LayoutEventArgs e)
        {
            UpdateHeight();
        }

        private void Expander_Click(object sender, EventArgs e)
        {
            this.Open = !open;
        }

        private void Header_DragEnter(object sender, DragEventArgs e)
        {
            if (ExpandOnDrag && !open)
            {
                this.Open = true;
            }
        }

        private void Header_Paint(object sender, PaintEventArgs e)
        {
            if (!headerBorderColor.IsEmpty)
            {
                using (Pen pen = new Pen(headerBorderColor))
                {
                    e.Graphics.DrawLine(pen, 0, header.Height - 1, header.Width, header.Height - 1);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(bgColor))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
            if (!borderColor.IsEmpty)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
            }
        }
    }
}
