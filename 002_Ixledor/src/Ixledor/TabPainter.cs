/*
 * Outlines and paints a tab whose sides curve outward past its bounds. BuildTabPath appends an
 * open figure made of a rising left curve, a flat top line and a falling right curve, all derived
 * from the size's height. DrawTab fills a closed copy of that figure, then borders either the open
 * outline or the closed one depending on focus. The shared sideOverhang field sets how far the
 * curves reach beyond each side.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixledor
{
    internal sealed class TabPainter : TabArrowRenderer
    {
        /// <summary>
        /// Number of pixels the path extends beyond each side; DrawTab also uses it to span its
        /// focused bottom lines, inset by 2.
        /// </summary>
        float sideOverhang = 4f;

        public TabPainter()
        {
        }

        public GraphicsPath CreateTabPath(SizeF size)
        {
            GraphicsPath tabPath = new GraphicsPath();
            BuildTabPath(tabPath, size);
            return tabPath;
        }

        public void BuildTabPath(GraphicsPath path, SizeF size)
        {
            // Despite its name, this is the horizontal width of each side curve: two thirds of the
            // height, floored. For a height of 24 it is 16, with bigMargin 3, smallMargin 4 and
            // middleMargin 6.
            var bottomCurveY = (float)Math.Floor((decimal)size.Height * 2.0m / 3.0m);
            float minLeft;
            float minRight;
            var bigMargin = (float)Math.Floor((decimal)size.Height / 8.0m);
            var smallMargin = (float)Math.Floor((decimal)size.Height / 6.0m);
            var middleMargin = (float)Math.Floor((decimal)size.Height / 4.0m);

            // Move the curved areas off the left and right to avoid left/right border artifacts
            minLeft = -1 * sideOverhang;
            // With a width of 100 the path runs from x -4 to x 104, so with height 24 the top line
            // spans x 12 to x 88.
            minRight = sideOverhang + size.Width;
            // Add bottom-left curve
            path.AddCurve(
                new PointF[] {
                    new PointF(minLeft, size.Height - 1),
                    new PointF(minLeft + 1, size.Height - 2),
                    new PointF(minLeft + smallMargin, size.Height - bigMargin),
                    new PointF(minLeft + bottomCurveY - middleMargin, bigMargin),
                    new PointF(minLeft + bottomCurveY, 0)
                }
            );
            // Add line center
            path.AddLine(minLeft + bottomCurveY, 0, minRight - bottomCurveY, 0);
            // Add bottom-right curve
            path.AddCurve(
                new PointF[] {
                    new PointF(minRight - bottomCurveY, 0),
                    new PointF(minRight - bottomCurveY + middleMargin, bigMargin),
                    new PointF(minRight - smallMargin, size.Height - bigMargin),
                    new PointF(minRight - 1, size.Height - 2),
                    new PointF(minRight, size.Height - 1),
                }
            );

        }

        public override void DrawTab(System.Drawing.Color backColor, System.Drawing.Color backColor1, System.Drawing.Color backColor2, System.Drawing.Color borderColor, System.Drawing.Color borderColor2, bool focused, System.Windows.Forms.DockStyle dockType, System.Drawing.Graphics g, SizeF size)
        {
            GraphicsPath parentPath = CreateTabPath(size);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Brush backgroundBrush = null;
            Pen borderPen = null;
            // Cloning keeps parentPath open, and CloseFigure on the copy adds a bottom edge
            // joining the right curve's end back to the start, which gives the fill a base.
            GraphicsPath closedPath = (GraphicsPath)parentPath.Clone();
            closedPath.CloseFigure();
            if (focused)
            {
                // Paints rows y = Height and y = Height - 1 in the focused background color,
                // spanning the overhang less 2 on each side.
                borderPen = new Pen(backColor);
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height), new PointF(size.Width + sideOverhang - 2, size.Height));
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height), new PointF(size.Width + sideOverhang - 2, size.Height));
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height), new PointF(size.Width + sideOverhang - 2, size.Height));
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height - 1), new PointF(size.Width + sideOverhang - 2, size.Height - 1));
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height - 1), new PointF(size.Width + sideOverhang - 2, size.Height - 1));
                g.DrawLine(borderPen, new PointF(-sideOverhang + 2, size.Height - 1), new PointF(size.Width + sideOverhang - 2, size.Height - 1));
                borderPen.Dispose();
            }
            // Drawing
            if (focused)
            {
                backgroundBrush = new SolidBrush(backColor);
            }
            else
            {
                backgroundBrush = new SolidBrush(backColor1);
            }
            g.FillPath(backgroundBrush, closedPath);
            backgroundBrush.Dispose();
            borderPen = new Pen(borderColor2);
            if (focused)
            {
                // The open outline leaves the bottom edge without a border, while the unfocused
                // branch strokes the closed path including its base.
                g.DrawPath(borderPen, parentPath);
            }
            else
            {
                g.DrawPath(borderPen, closedPath);
            }
            borderPen.Dispose();
        }
    }
}
