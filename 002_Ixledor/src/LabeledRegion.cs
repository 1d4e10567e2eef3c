/*
 * Value type that pairs a Rectangle with a text label.
 */
using System.Drawing;

internal struct LabeledRegion
{
	public Rectangle Bounds;

	public string Label;
}
