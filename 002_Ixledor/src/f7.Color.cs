/*
 * Provides tab-control support for Windows Forms: a tab-shape painter, a type comparer, a taskbar
 * query, and a designer that edits a BaseControl's TabHost pages at design time. The designer
 * hit-tests mouse messages against the host's tab and scroll bounds, moves the selection, and
 * reports each change through the component-change service so the design surface records it.
 * Adding and removing pages goes through IDesignerHost, so pages are created and destroyed as
 * sited components. TabPainter builds a trapezoid-like outline from the tab size and fills and
 * strokes it with the colours it is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Exception type with the four standard constructors, including the serialization one.
/// </summary>
internal sealed class CacheException2 : Exception
{
    public CacheException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
    public CacheException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }
    public CacheException2(string message)
        : base(message)
    {
    }
    public CacheException2()
    {
    }
}
internal static class TypeMatcher
{
    /// <summary>
    /// Decides whether two types have the same shape. By-ref, pointer and array wrappers must match
    /// on both sides, with equal array rank, and are then compared on their element types
    /// recursively. Constructed generics are reduced to their definitions, so List&lt;int&gt; and
    /// List&lt;string&gt; both become List&lt;&gt; and match. Two nulls match through the first
    /// reference check. int[] against int[,] fails on rank.
    /// </summary>
    public static bool IsSameType(Type first, Type second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.IsByRef)
        {
            if (!(second.IsByRef))
            {
                return false;
            }
            return TypeMatcher.IsSameType(first.GetElementType(), second.GetElementType());
        }
        if (second.IsByRef)
        {
            return false;
        }
        if (first.IsPointer)
        {
            if (!(second.IsPointer))
            {
                return false;
            }
            return TypeMatcher.IsSameType(first.GetElementType(), second.GetElementType());
        }
        if (second.IsPointer)
        {
            return false;
        }
        if (first.IsArray)
        {
            if (!(second.IsArray))
            {
                return false;
            }
            if (first.GetArrayRank() != second.GetArrayRank())
            {
                return false;
            }
            return TypeMatcher.IsSameType(first.GetElementType(), second.GetElementType());
        }
        else if (second.IsArray)
        {
            return false;
        }
        // Reducing to the definition happens only after the wrapper checks, so List<int>[] and
        // List<string>[] also match through the array branch.
        if (first.IsGenericType && !(first.IsGenericTypeDefinition))
        {
            first = first.GetGenericTypeDefinition();
        }
        if (second.IsGenericType && !(second.IsGenericTypeDefinition))
        {
            second = second.GetGenericTypeDefinition();
        }
        if (first == second)
        {
            return true;
        }
        return false;
    }
}
internal sealed class TabPainter : TabRendererBase
{
    /// <summary>
    /// How far, in pixels, the outline reaches past the tab's own width on each side, so
    /// neighbouring tabs overlap slightly.
    /// </summary>
    private float overhang = 4f;
    public System.Drawing.Drawing2D.GraphicsPath CreatePath(SizeF size)
    {
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        this.AddOutline(path, size);
        return path;
    }
    /// <summary>
    /// Appends an open figure: a curve rising from the bottom-left, a straight top edge, and a
    /// mirrored curve down to the bottom-right. There is no bottom edge. Proportions come from the
    /// height; for height 24 they are curveWidth 16, rise 3, foot 4 and bend 6. With left -4 and
    /// right width+4, the top edge runs from x=12 to width-12.
    /// </summary>
    public void AddOutline(System.Drawing.Drawing2D.GraphicsPath path, SizeF size)
    {
        // The arithmetic is done in decimal and floored before the cast, so each proportion is a
        // whole pixel count; height 20 gives 40/3 = 13.33, which floors to 13.
        float curveWidth = (float)Math.Floor((decimal)size.Height * 2.0m / 3.0m);
        float left;
        float right;
        float rise = (float)Math.Floor((decimal)size.Height * 1.0m / 8.0m);
        float foot = (float)Math.Floor((decimal)size.Height * 1.0m / 6.0m);
        float bend = (float)Math.Floor((decimal)size.Height * 1.0m / 4.0m);
        left = -1.0f * overhang;
        right = overhang + size.Width;
        path.AddCurve(new PointF[]{
      new PointF(left, size.Height - 1f),
      new PointF(left+1f, size.Height - 2f),
      new PointF(left+foot, size.Height - rise),
      new PointF(left+curveWidth-bend, rise),
      new PointF(left+curveWidth, 0f)});
        path.AddLine(left + curveWidth, 0f, right - curveWidth, 0f);
        path.AddCurve(new PointF[]{
      new PointF(right-curveWidth, 0f),
      new PointF(right-curveWidth+bend, rise),
      new PointF(right-foot, size.Height - rise),
      new PointF(right-1f, size.Height - 2f),
      new PointF(right, size.Height - 1f)});
    }
    /// <summary>
    /// Draws one tab. A selected tab gets two rows along its bottom in activeColor, filled with
    /// activeColor and stroked along the open outline, so it has no bottom border. An unselected
    /// tab is filled with inactiveColor and stroked along the closed path, which adds a bottom
    /// line. hoverColor, textColor and dock are not read here. The graphics object keeps AntiAlias
    /// smoothing after this returns.
    /// </summary>
    public override void PaintTab(System.Drawing.Color activeColor, System.Drawing.Color inactiveColor, System.Drawing.Color hoverColor, System.Drawing.Color textColor, System.Drawing.Color borderColor, bool selected, DockStyle dock, System.Drawing.Graphics graphics, SizeF size)
    {
        System.Drawing.Drawing2D.GraphicsPath outline = this.CreatePath(size);
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        System.Drawing.Brush brush = null;
        System.Drawing.Pen pen = null;
        // The fill needs a closed figure but the selected border must stay open, so a clone is
        // closed and the original is left untouched.
        System.Drawing.Drawing2D.GraphicsPath closedPath = (System.Drawing.Drawing2D.GraphicsPath)outline.Clone();
        closedPath.CloseFigure();
        if (selected)
        {
            pen = new System.Drawing.Pen(activeColor);
            // The bottom lines are inset 2 pixels from each overhang end so they stay inside the
            // curved feet.
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height), new PointF(size.Width + overhang - 2, size.Height));
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height), new PointF(size.Width + overhang - 2, size.Height));
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height), new PointF(size.Width + overhang - 2, size.Height));
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height - 1), new PointF(size.Width + overhang - 2, size.Height - 1));
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height - 1), new PointF(size.Width + overhang - 2, size.Height - 1));
            graphics.DrawLine(pen, new PointF((-1.0f * overhang) + 2, size.Height - 1), new PointF(size.Width + overhang - 2, size.Height - 1));
            pen.Dispose();
        }
        if (selected)
        {
            brush = new System.Drawing.SolidBrush(activeColor);
        }
        else
        {
            brush = new System.Drawing.SolidBrush(inactiveColor);
        }
        graphics.FillPath(brush, closedPath);
        brush.Dispose();
        pen = new System.Drawing.Pen(borderColor);
        if (selected)
        {
            graphics.DrawPath(pen, outline);
        }
        else
        {
            graphics.DrawPath(pen, closedPath);
        }
        pen.Dispose();
    }
}
public static partial class AppBar
{
    [System.Runtime.InteropServices.DllImport("SHELL32", EntryPoint = "SHAppBarMessage", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static ushort SHAppBarMessage(int message, ref AppBarData data);
    /// <summary>
    /// Reads the taskbar edge, its thickness, the screen it sits on and whether it auto-hides,
    /// using two separate SHAppBarMessage calls. The defaults (Bottom, 0, false) remain for any
    /// edge value or state outside the cases handled.
    /// </summary>
    public static void GetTaskbarInfo(out AppBar.TaskbarEdge edge, out int size, out bool autoHide, out System.Windows.Forms.Screen screen)
    {
        AppBarData data;
        data = new AppBarData();
        // CbSize is set to the marshalled size of the struct before the first call.
        data.CbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(AppBarData));
        size = 0;
        edge = AppBar.TaskbarEdge.Bottom;
        autoHide = false;
        // The call with message 5 fills data.Edge and data.Bounds, which are read below.
        AppBar.SHAppBarMessage(5, ref data);
        int position = data.Edge;
        // Edge values map 0 Left, 1 Top, 2 Right, 3 Bottom. Bottom uses the height and Left/Right
        // the width. For Top, size is the Bottom coordinate itself.
        switch (position)
        {
            case 3:
                edge = AppBar.TaskbarEdge.Bottom;
                size = data.Bounds.Bottom - data.Bounds.Top;
                break;
            case 1:
                edge = AppBar.TaskbarEdge.Top;
                size = data.Bounds.Bottom;
                break;
            case 0:
                edge = AppBar.TaskbarEdge.Left;
                size = data.Bounds.Right - data.Bounds.Left;
                break;
            case 2:
                edge = AppBar.TaskbarEdge.Right;
                size = data.Bounds.Right - data.Bounds.Left;
                break;
        }
        // Midpoint of the bounds: Left - (Left - Right) / 2. For Left 0 and Right 1920 the x is 0
        // - (-1920)/2 = 960, and y is computed the same way.
        Point center = new System.Drawing.Point(data.Bounds.Left - (data.Bounds.Left - data.Bounds.Right) / 2, data.Bounds.Top - (data.Bounds.Top - data.Bounds.Bottom) / 2);
        screen = System.Windows.Forms.Screen.FromPoint(center);
        // A fresh struct is passed to the second call, so its CbSize is 0.
        data = new AppBarData();
        ushort state = AppBar.SHAppBarMessage(4, ref data);
        // The return value is treated as flags. Values 1 and 3, which have bit 0 set, mean
        // auto-hide; 0 and 2 do not.
        switch (state)
        {
            case 0:
                autoHide = false;
                break;
            case 2:
                autoHide = false;
                break;
            case 1:
                autoHide = true;
                break;
            case 3:
                autoHide = true;
                break;
        }
    }
    /// <summary>
    /// Four ints in Left, Top, Right, Bottom order, laid out sequentially for marshalling.
    /// </summary>
    public struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
    /// <summary>
    /// Field order and types give the marshalled layout passed by ref to SHAppBarMessage, so
    /// reordering fields changes what the native call reads and writes.
    /// </summary>
    public struct AppBarData
    {
        public int CbSize;
        public System.IntPtr WindowHandle;
        public int CallbackMessage;
        public int Edge;
        public AppBar.Rect Bounds;
        public System.IntPtr LParam;
    }
}
internal sealed class ContainerDesigner : System.Windows.Forms.Design.ControlDesigner
{
    /// <summary>
    /// Built on first access to Verbs and reused after that.
    /// </summary>
    private System.ComponentModel.Design.DesignerVerbCollection verbs;
    /// <summary>
    /// The designed component cast to BaseControl; it is null if Initialize rejected the component.
    /// </summary>
    private BaseControl host;

    public ContainerDesigner()
        : base()
    {
    }
    /// <summary>
    /// A component that is not a BaseControl only gets an error shown, and base.Initialize is
    /// skipped. Otherwise it listens for component removal so a deleted selected tab can be
    /// cleared.
    /// </summary>
    public override void Initialize(System.ComponentModel.IComponent component)
    {
        host = component as BaseControl;
        if (host == null)
        {
            this.DisplayError(new ArgumentException(StringLookup.Get(1249661750), StringLookup.Get(1249661652)));
            return;
        }
        base.Initialize(component);
        IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
        if (changeService != null)
        {
            changeService.ComponentRemoved += new System.ComponentModel.Design.ComponentEventHandler(this.OnComponentRemoved);
        }
    }
    public override System.ComponentModel.Design.DesignerVerbCollection Verbs
    {
        get
        {
            if (verbs == null)
            {
                verbs = new System.ComponentModel.Design.DesignerVerbCollection();
                verbs.Add(new System.ComponentModel.Design.DesignerVerb(StringLookup.Get(1249661604), new System.EventHandler(this.OnAddTab)));
                verbs.Add(new System.ComponentModel.Design.DesignerVerb(StringLookup.Get(1249661622), new System.EventHandler(this.OnRemoveTab)));
            }
            return verbs;
        }
    }
    /// <summary>
    /// Intercepts messages sent to the host's own window. The finally block means base.WndProc
    /// still runs after every early return below.
    /// </summary>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        try
        {
            int x = 0;
            int y = 0;
            if (host.Created && m.HWnd == host.Handle)
            {
                int index;
                System.IntPtr lParam;
                System.Drawing.Rectangle bounds;
                switch (m.Msg)
                {
                    // For message 0x201 the position is packed in LParam. `<< 16 >> 16`
                    // sign-extends the low word into x, and `>> 16` takes the high word as y.
                    // LParam 0x0032FFF6 gives x -10 and y 50.
                    case 0x201:
                        lParam = m.LParam;
                        x = ((int)lParam) << 16 >> 16;
                        lParam = m.LParam;
                        y = ((int)lParam) >> 16;
                        int previousIndex = host.GetSelectedIndex();
                        host.GetSelectedTab();
                        // The scroll regions are tested only while the host reports no selected
                        // tab; each hit scrolls by 10 in its direction and stops further handling.
                        if (host.GetSelectedTab() == null)
                        {
                            bounds = host.GetScrollLeftBounds();
                            if (bounds.Contains(x, y))
                            {
                                host.ScrollTabs(-10);
                                return;
                            }
                        }
                        if (host.GetSelectedTab() == null)
                        {
                            bounds = host.GetScrollRightBounds();
                            if (bounds.Contains(x, y))
                            {
                                host.ScrollTabs(10);
                                return;
                            }
                        }
                        // The first tab whose bounds contain the point becomes selected, and the
                        // designer is told of the property change with the old and new index.
                        for (index = 0; index < host.Controls.Count; index++)
                        {
                            if (host.GetTabBounds(index).Contains(x, y))
                            {
                                host.SetSelectedIndex(index);
                                this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)]);
                                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)], previousIndex, index);
                                return;
                            }
                        }
                        return;
                    // Message 0x203 runs the same scroll-region tests but never changes the
                    // selection.
                    case 0x203:
                        lParam = m.LParam;
                        x = ((int)lParam) << 16 >> 16;
                        lParam = m.LParam;
                        y = ((int)lParam) >> 16;
                        if (host.GetSelectedTab() == null)
                        {
                            bounds = host.GetScrollLeftBounds();
                            if (bounds.Contains(x, y))
                            {
                                host.ScrollTabs(-10);
                                return;
                            }
                        }
                        if (host.GetSelectedTab() == null)
                        {
                            bounds = host.GetScrollRightBounds();
                            if (bounds.Contains(x, y))
                            {
                                host.ScrollTabs(10);
                                return;
                            }
                        }
                        return;
                }
            }
        }
        finally
        {
            base.WndProc(ref m);
        }
    }
    /// <summary>
    /// Overridden with an empty body, so the base default action does not run.
    /// </summary>
    public override void DoDefaultAction()
    {
    }
    /// <summary>
    /// If the removed component was the selected tab, the selection is cleared and the change is
    /// reported with the removed component as the old value and null as the new one.
    /// </summary>
    private void OnComponentRemoved(object sender, System.ComponentModel.Design.ComponentEventArgs e)
    {
        if (e.Component == host.GetSelectedTab())
        {
            host.SetSelectedTab(null);
            this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661595)]);
            this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661595)], e.Component, null);
        }
    }
    /// <summary>
    /// Creates the page through IDesignerHost so it is sited and named in the designer, titles it
    /// with that name, adds it, selects it, and reports the index change.
    /// </summary>
    private void OnAddTab(object sender, System.EventArgs e)
    {
        System.ComponentModel.Design.IDesignerHost designerHost = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
        if (designerHost != null)
        {
            int previousIndex = host.GetSelectedIndex();
            string name = this.GetNewTabName();
            TabHost page = designerHost.CreateComponent(typeof(TabHost), name) as TabHost;
            page.Text = name;
            host.Controls.Add(page);
            host.SetSelectedTab(page);
            this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)]);
            this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)], previousIndex, host.GetSelectedIndex());
        }
    }
    /// <summary>
    /// Runs only when some tab is selected (index above -1). The page is taken out of the host's
    /// controls before the designer destroys it. The change is reported with 0 as the new index.
    /// </summary>
    private void OnRemoveTab(object sender, System.EventArgs e)
    {
        System.ComponentModel.Design.IDesignerHost designerHost = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
        if (designerHost != null)
        {
            int previousIndex = host.GetSelectedIndex();
            if (previousIndex > -1)
            {
                TabHost page = host.GetSelectedTab();
                host.Controls.Remove(page);
                designerHost.DestroyComponent(page);
                this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)]);
                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)[StringLookup.Get(1249661575)], previousIndex, 0);
            }
        }
    }
    /// <summary>
    /// Collects the current control names as hashtable keys, then counts up from 1 until the prefix
    /// plus the number is free. With prefix1 and prefix2 taken it returns prefix3; with only
    /// prefix2 taken it returns prefix1.
    /// </summary>
    private string GetNewTabName()
    {
        int number = 1;
        System.Collections.Hashtable names = new System.Collections.Hashtable(host.Controls.Count);
        foreach (System.Windows.Forms.Control control in host.Controls)
        {
            names[control.Name] = null;
        }
        while (names.ContainsKey(StringLookup.Get(1249661547) + number))
        {
            number++;
        }
        return StringLookup.Get(1249661547) + number;
    }
}
[System.ComponentModel.Designer(typeof(DashedBorderDesigner))]
public sealed class TabHost : System.Windows.Forms.ContainerControl
{
    /// <summary>
    /// Plain stored value, -1 until set; SetSelectedIndex stores any value without checks.
    /// </summary>
    private int selectedIndex;
    public TabHost()
        : base()
    {
        base.Dock = DockStyle.Fill;
        selectedIndex = -1;
    }
    public int GetSelectedIndex()
    {
        return selectedIndex;
    }
    public void SetSelectedIndex(int index)
    {
        selectedIndex = index;
    }
    /// <summary>
    /// The setter ignores the value passed in and keeps the page docked to Fill.
    /// </summary>
    public override DockStyle Dock
    {
        get
        {
            return base.Dock;
        }
        set
        {
            base.Dock = DockStyle.Fill;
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
            base.Text = value;
        }
    }
    /// <summary>
    /// Swapping in the custom collection makes every Controls.Add go through its null and nesting
    /// checks.
    /// </summary>
    protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance()
    {
        return new TabHostControlCollection(this);
    }
    public override System.ComponentModel.ISite Site
    {
        get
        {
            return base.Site;
        }
        // The new site, which may be null, is passed to ComponentSupport.Register after the base
        // property is set.
        set
        {
            base.Site = value;
            ComponentSupport.Register(value);
        }
    }
    public sealed class TabHostControlCollection : System.Windows.Forms.Control.ControlCollection
    {
        /// <summary>
        /// The base constructor runs before these checks, so they reject a null or non-TabHost
        /// owner only after base(owner) has already run.
        /// </summary>
        public TabHostControlCollection(System.Windows.Forms.Control owner)
            : base(owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(StringLookup.Get(1249664312), StringLookup.Get(1249664263));
            }
            if (!(owner is TabHost))
            {
                throw new ArgumentException(StringLookup.Get(1249664206), StringLookup.Get(1249664158));
            }
        }
        /// <summary>
        /// Rejects null and any TabHost, so one page cannot be nested inside another.
        /// </summary>
        public override void Add(System.Windows.Forms.Control value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringLookup.Get(1249664101), StringLookup.Get(1249664112));
            }
            if (value is TabHost)
            {
                throw new ArgumentException(StringLookup.Get(1249664052), StringLookup.Get(1249663939));
            }
            base.Add(value);
        }
    }
}
