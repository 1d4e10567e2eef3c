using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Drawing style of a BaseControl's tab strip. The strip has one style: flat tabs.
/// </summary>
public enum TabStyle
{
    Flat
}

/// <summary>
/// Draws one tab of a BaseControl. The graphics are moved so the tab's top-left corner is at
/// (0, 0); size is the tab's size. The control draws the tab's text over it.
/// </summary>
public abstract class TabRendererBase
{
    public abstract void PaintTab(Color activeColor, Color inactiveColor, Color hoverColor, Color textColor, Color borderColor, bool selected, DockStyle dock, Graphics graphics, SizeF size);
}

/// <summary>
/// A tab control whose pages are its child controls (TabHost pages). The tabs sit in one row
/// along the top (or the bottom, with SetTabDock(DockStyle.Bottom)); the selected page shows
/// below them and the others are hidden. When the tabs are wider than the control, two scroll
/// buttons at the end of the strip move them. A TabRendererBase, when set, draws each tab's
/// shape; otherwise tabs are plain rectangles.
/// </summary>
[Designer(typeof(ContainerDesigner))]
public class BaseControl : Control
{
    private const int TabMargin = 8;
    private const int ScrollButtonWidth = 16;

    public event EventHandler SelectedIndexChanged;

    private Control selected;
    private int hotTrackIndex = -1;
    private int scrollOffset;
    private int maxTabRows = 1;
    private DockStyle tabDock = DockStyle.Top;
    private TabStyle tabStyle = TabStyle.Flat;
    private TabRendererBase tabRenderer;
    private ImageList imageList;
    private Font tabFont;
    private Font selectedTabFont;
    private Padding tabPadding = new Padding(4, 3, 4, 3);
    private Color tabActiveBackgroundColor = SystemColors.Control;
    private Color tabInactiveBackgroundColor = SystemColors.ControlLight;
    private Color tabBackgroundColor = SystemColors.Control;
    private Color tabFontColor = SystemColors.ControlText;
    private Color selectedTabFontColor = SystemColors.ControlText;
    private Color tabActiveFontColor = SystemColors.HotTrack;

    public BaseControl()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
    }

    private Font TabFont
    {
        get
        {
            return tabFont ?? this.Font;
        }
    }

    private Font SelectedTabFont
    {
        get
        {
            return selectedTabFont ?? TabFont;
        }
    }

    private int StripHeight
    {
        get
        {
            return Math.Max(TabFont.Height, SelectedTabFont.Height) + tabPadding.Vertical;
        }
    }

    public override Rectangle DisplayRectangle
    {
        get
        {
            int strip = StripHeight;
            int top = tabDock == DockStyle.Bottom ? 0 : strip;
            return new Rectangle(0, top, this.Width, Math.Max(0, this.Height - strip));
        }
    }

    #region Selection

    public int GetSelectedIndex()
    {
        return selected == null ? -1 : this.Controls.IndexOf(selected);
    }

    public TabHost GetSelectedTab()
    {
        return selected as TabHost;
    }

    public void SetSelectedIndex(int index)
    {
        SetSelected(index >= 0 && index < this.Controls.Count ? this.Controls[index] : null);
    }

    public void SetSelectedTab(TabHost tab)
    {
        SetSelected(tab != null && this.Controls.Contains(tab) ? tab : null);
    }

    /// <summary>
    /// Selects the page and scrolls its tab into view.
    /// </summary>
    public void SelectTab(TabHost tab)
    {
        SetSelectedTab(tab);
        ScrollIntoView(GetSelectedIndex());
    }

    public void SelectTabIndex(int index)
    {
        SetSelectedIndex(index);
        ScrollIntoView(GetSelectedIndex());
    }

    public TabHost CurrentPage()
    {
        return GetSelectedTab();
    }

    /// <summary>
    /// Makes the page current and redraws the strip, so a changed page text is measured again.
    /// </summary>
    public void CurrentPage(TabHost page)
    {
        SetSelectedTab(page);
        Invalidate();
    }

    private void SetSelected(Control page)
    {
        if (page == selected)
        {
            return;
        }
        selected = page;
        foreach (Control control in this.Controls)
        {
            control.Visible = control == selected;
        }
        Invalidate();
        if (SelectedIndexChanged != null)
        {
            SelectedIndexChanged(this, EventArgs.Empty);
        }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        // The first page becomes the selected one; later pages stay hidden until selected.
        if (selected == null)
        {
            SetSelected(e.Control);
        }
        else
        {
            e.Control.Visible = false;
            Invalidate();
        }
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
        base.OnControlRemoved(e);
        if (e.Control == selected)
        {
            selected = null;
            SetSelectedIndex(0);
        }
        Invalidate();
    }

    #endregion

    #region Tab geometry and scrolling

    private int TabWidth(int index)
    {
        Control page = this.Controls[index];
        Font font = page == selected ? SelectedTabFont : TabFont;
        // The tab's shape may slope into its sides, so the strip height is added as room.
        return TextRenderer.MeasureText(page.Text, font).Width + tabPadding.Horizontal + StripHeight;
    }

    private int TotalTabWidth()
    {
        int width = TabMargin * 2;
        for (int index = 0; index < this.Controls.Count; index++)
        {
            width += TabWidth(index);
        }
        return width;
    }

    private bool Overflowing()
    {
        return TotalTabWidth() > this.Width;
    }

    private int StripTop()
    {
        return tabDock == DockStyle.Bottom ? this.Height - StripHeight : 0;
    }

    public Rectangle GetTabBounds(int index)
    {
        int left = TabMargin - scrollOffset;
        for (int previous = 0; previous < index; previous++)
        {
            left += TabWidth(previous);
        }
        return new Rectangle(left, StripTop(), TabWidth(index), StripHeight);
    }

    public Rectangle GetScrollLeftBounds()
    {
        if (!Overflowing())
        {
            return Rectangle.Empty;
        }
        return new Rectangle(this.Width - 2 * ScrollButtonWidth, StripTop(), ScrollButtonWidth, StripHeight);
    }

    public Rectangle GetScrollRightBounds()
    {
        if (!Overflowing())
        {
            return Rectangle.Empty;
        }
        return new Rectangle(this.Width - ScrollButtonWidth, StripTop(), ScrollButtonWidth, StripHeight);
    }

    /// <summary>
    /// Moves the tabs by the given pixels (negative: towards the start), no further than the ends.
    /// </summary>
    public void ScrollTabs(int pixels)
    {
        int maximum = Math.Max(0, TotalTabWidth() - (this.Width - 2 * ScrollButtonWidth));
        scrollOffset = Math.Max(0, Math.Min(maximum, scrollOffset + pixels));
        Invalidate();
    }

    private void ScrollIntoView(int index)
    {
        if (index < 0 || !Overflowing())
        {
            return;
        }
        Rectangle bounds = GetTabBounds(index);
        if (bounds.Left < 0)
        {
            ScrollTabs(bounds.Left - TabMargin);
        }
        else if (bounds.Right > this.Width - 2 * ScrollButtonWidth)
        {
            ScrollTabs(bounds.Right - (this.Width - 2 * ScrollButtonWidth));
        }
    }

    #endregion

    #region Settings

    public void SetTabFont(Font font)
    {
        tabFont = font;
        PerformLayout();
        Invalidate();
    }

    public void SetSelectedTabFont(Font font)
    {
        selectedTabFont = font;
        PerformLayout();
        Invalidate();
    }

    public void SetTabFontColor(Color color)
    {
        tabFontColor = color;
        Invalidate();
    }

    public void SetSelectedTabFontColor(Color color)
    {
        selectedTabFontColor = color;
        Invalidate();
    }

    /// <summary>
    /// The text colour of the tab under the mouse.
    /// </summary>
    public void SetTabActiveFontColor(Color color)
    {
        tabActiveFontColor = color;
        Invalidate();
    }

    /// <summary>
    /// The fill of the selected tab.
    /// </summary>
    public void SetTabActiveBackgroundColor(Color color)
    {
        tabActiveBackgroundColor = color;
        Invalidate();
    }

    public void SetTabInactiveBackgroundColor(Color color)
    {
        tabInactiveBackgroundColor = color;
        Invalidate();
    }

    /// <summary>
    /// The fill of the strip behind the tabs.
    /// </summary>
    public void SetTabBackgroundColor(Color color)
    {
        tabBackgroundColor = color;
        Invalidate();
    }

    public void SetTabPadding(Padding padding)
    {
        tabPadding = padding;
        PerformLayout();
        Invalidate();
    }

    public void SetTabDock(DockStyle dock)
    {
        tabDock = dock == DockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
        PerformLayout();
        Invalidate();
    }

    public void SetTabStyle(TabStyle style)
    {
        tabStyle = style;
        Invalidate();
    }

    public void SetTabRenderer(TabRendererBase renderer)
    {
        tabRenderer = renderer;
        Invalidate();
    }

    public void SetImageList(ImageList images)
    {
        imageList = images;
    }

    public void SetHotTrackIndex(int index)
    {
        hotTrackIndex = index;
        Invalidate();
    }

    /// <summary>
    /// The tabs are laid out in one row, which is the most the strip shows.
    /// </summary>
    public void SetMaxTabRows(int rows)
    {
        maxTabRows = rows;
    }

    #endregion

    #region Mouse and painting

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button != MouseButtons.Left)
        {
            return;
        }
        if (GetScrollLeftBounds().Contains(e.Location))
        {
            ScrollTabs(-10);
            return;
        }
        if (GetScrollRightBounds().Contains(e.Location))
        {
            ScrollTabs(10);
            return;
        }
        for (int index = 0; index < this.Controls.Count; index++)
        {
            if (GetTabBounds(index).Contains(e.Location))
            {
                SetSelectedIndex(index);
                return;
            }
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        int hot = -1;
        for (int index = 0; index < this.Controls.Count; index++)
        {
            if (GetTabBounds(index).Contains(e.Location))
            {
                hot = index;
                break;
            }
        }
        if (hot != hotTrackIndex)
        {
            SetHotTrackIndex(hot);
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        SetHotTrackIndex(-1);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics graphics = e.Graphics;
        using (SolidBrush strip = new SolidBrush(tabBackgroundColor))
        {
            graphics.FillRectangle(strip, 0, StripTop(), this.Width, StripHeight);
        }
        // The selected tab is drawn last, so its shape lies over its neighbours.
        int selectedIndex = GetSelectedIndex();
        for (int index = 0; index < this.Controls.Count; index++)
        {
            if (index != selectedIndex)
            {
                PaintTab(graphics, index, false);
            }
        }
        if (selectedIndex >= 0)
        {
            PaintTab(graphics, selectedIndex, true);
        }
        if (Overflowing())
        {
            ControlPaint.DrawScrollButton(graphics, GetScrollLeftBounds(), ScrollButton.Left, ButtonState.Normal);
            ControlPaint.DrawScrollButton(graphics, GetScrollRightBounds(), ScrollButton.Right, ButtonState.Normal);
        }
    }

    private void PaintTab(Graphics graphics, int index, bool isSelected)
    {
        Rectangle bounds = GetTabBounds(index);
        if (bounds.Right < 0 || bounds.Left > this.Width)
        {
            return;
        }
        bool hot = index == hotTrackIndex;
        Color hoverColor = ControlPaint.Light(tabInactiveBackgroundColor);
        Color borderColor = ControlPaint.Dark(tabInactiveBackgroundColor);
        Color textColor = isSelected ? selectedTabFontColor : (hot ? tabActiveFontColor : tabFontColor);
        System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
        graphics.TranslateTransform(bounds.X, bounds.Y);
        if (tabRenderer != null)
        {
            tabRenderer.PaintTab(tabActiveBackgroundColor, hot ? hoverColor : tabInactiveBackgroundColor, hoverColor, textColor, borderColor, isSelected, tabDock, graphics, bounds.Size);
        }
        else
        {
            using (SolidBrush fill = new SolidBrush(isSelected ? tabActiveBackgroundColor : (hot ? hoverColor : tabInactiveBackgroundColor)))
            using (Pen border = new Pen(borderColor))
            {
                graphics.FillRectangle(fill, 0, 0, bounds.Width - 1, bounds.Height - 1);
                graphics.DrawRectangle(border, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
        }
        graphics.Restore(state);
        TextRenderer.DrawText(graphics, this.Controls[index].Text, isSelected ? SelectedTabFont : TabFont, bounds, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
    }

    #endregion
}
