/*
 * Designer for TabHost controls. It draws a dashed outline around the control, and it replaces one
 * property's descriptor with one declared on the designer type. SetText writes the TabHost's Text
 * and then re-applies the parent BaseControl's current page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal sealed class DashedBorderDesigner : ScrollableControlDesigner
{
	private TabHost tabHost;

	public DashedBorderDesigner()
	{
	}

	public string GetText()
	{
		return this.tabHost.Text;
	}

	public void SetText(string A_0)
	{
		this.tabHost.Text = A_0;
		if (this.GetService(typeof(IComponentChangeService)) is IComponentChangeService)
		{
			BaseControl baseControl = this.tabHost.Parent as BaseControl;
			if (baseControl != null)
			{
				// Sets the current page to its own value; this only happens when a change service
				// exists and the parent is a BaseControl.
				baseControl.CurrentPage(baseControl.CurrentPage());
			}
		}
	}

	protected override void OnPaintAdornments(PaintEventArgs pe)
	{
		base.OnPaintAdornments(pe);
		using (Pen pen = new Pen(SystemColors.ControlDark, 1f))
		{
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			// Width and height are reduced by one because DrawRectangle covers one pixel more than
			// its size, which keeps the right and bottom edges inside the control.
			pe.Graphics.DrawRectangle(pen, 0, 0, this.tabHost.Width - 1, this.tabHost.Height - 1);
		}
	}

	public override void Initialize(IComponent A_0)
	{
		// Initialization continues even when the component is not a TabHost, and tabHost then
		// stays null.
		this.tabHost = (A_0 as TabHost);
		if (this.tabHost == null)
		{
			this.DisplayError(new Exception(StringLookup.Get(1249661557)));
		}
		base.Initialize(A_0);
	}

	protected override void PreFilterProperties(IDictionary A_0)
	{
		base.PreFilterProperties(A_0);
		// Replaces the descriptor under the lookup name with one created against
		// DashedBorderDesigner, which the designer then shadows.
		A_0[StringLookup.Get(1249661467)] = TypeDescriptor.CreateProperty(typeof(DashedBorderDesigner), (PropertyDescriptor)A_0[StringLookup.Get(1249661467)], new Attribute[0]);
	}
}
