/*
 * Geometry and GDI+ drawing helpers: rectangle areas computed in long, a centre cross sized from
 * the rectangle, and a rounded-rectangle outline built from four corner arcs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Mars.Common.Tools
{
    public static class DrawingUtils
    {
        public static long Area(Rectangle rectangle)
        {
            return Area(rectangle.Size);
        }

        public static long Area(Size size)
        {
            // Widening to long before multiplying keeps large sizes from overflowing int; 50000 by
            // 50000 gives 2,500,000,000.
            return (long)size.Width * size.Height;
        }

        /// <summary>
        /// Marks the centre of the rectangle with a small cross.
        /// </summary>
        public static void DrawSimpleCenter(Graphics graphics, Rectangle rectangle, Pen pen)
        {
            int x = rectangle.Left + rectangle.Width / 2;
            int y = rectangle.Top + rectangle.Height / 2;
            // The arm is a tenth of the shorter side, but at least 3 pixels; a 100 by 40 rectangle
            // gives an arm of 4.
            int arm = Math.Max(3, Math.Min(rectangle.Width, rectangle.Height) / 10);
            graphics.DrawLine(pen, x - arm, y, x + arm, y);
            graphics.DrawLine(pen, x, y - arm, x, y + arm);
        }

        /// <summary>
        /// The outline of the rectangle with rounded corners.
        /// </summary>
        internal static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            var path = new GraphicsPath();
            // The arcs run clockwise from the top-left corner, each a quarter circle in a
            // diameter-sized square. Within one figure, each arc is joined to the previous one by
            // a straight edge.
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            // CloseFigure joins the last arc back to the first, adding the left edge.
            path.CloseFigure();
            return path;
        }
    }
}
