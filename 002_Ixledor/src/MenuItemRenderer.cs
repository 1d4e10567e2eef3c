internal sealed class MenuItemRenderer:System.Windows.Forms.ToolStripProfessionalRenderer
{
    public MenuItemRenderer()
    {}
    protected override void OnRenderMenuItemBackground(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        System.Drawing.Color backColor;
        bool drawBorder = false;
        System.Drawing.Color borderColor;
        System.Drawing.SolidBrush brush;
        System.Drawing.Pen pen;
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(System.Drawing.Point.Empty, e.Item.Size);
        backColor = System.Drawing.Color.Transparent;
        borderColor = System.Drawing.Color.Transparent;
        // Unselected items keep a transparent fill. Selected items in a MenuStrip get a solid fill
        // with no border; selected items in other strips get a light fill and a border.
        if (e.Item.Selected)
        {
            if ((object)e.ToolStrip is System.Windows.Forms.MenuStrip)
            {
                backColor = System.Drawing.Color.FromArgb(0, 170, 255);
            }
            else
            {
                backColor = System.Drawing.Color.FromArgb(196, 225, 255);
                borderColor = System.Drawing.Color.FromArgb(51, 153, 255);
                drawBorder = true;
            }
        }
        brush = new System.Drawing.SolidBrush(backColor);
        try
        {
            e.Graphics.FillRectangle((System.Drawing.Brush)brush, bounds);
        }
        finally
        {
            ((System.IDisposable)brush).Dispose();
        }
        if (drawBorder)
        {
            // Inset by one pixel: a 100x22 item gives (1, 1, 98, 20).
            System.Drawing.Rectangle borderBounds = new System.Drawing.Rectangle(1, 1, bounds.Width - 2, bounds.Height - 2);
            pen = new System.Drawing.Pen(borderColor, 1f);
            try
            {
                e.Graphics.DrawRectangle(pen, borderBounds);
            }
            finally
            {
                ((System.IDisposable)pen).Dispose();
            }
        }
    }
}
