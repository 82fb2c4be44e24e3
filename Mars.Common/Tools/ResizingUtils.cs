using System;
using System.Drawing;

namespace Mars.Common.Tools
{
    public static class ResizingUtils
    {
        /// <summary>
        /// The scale that fits the source size into the target, keeping its proportions; 0 for an empty source.
        /// </summary>
        public static double CalcScale(Size source, Size target)
        {
            if (source.Width <= 0 || source.Height <= 0)
            {
                return 0;
            }
            return Math.Min((double)target.Width / source.Width, (double)target.Height / source.Height);
        }

        /// <summary>
        /// The rectangle of the source size fitted into the target, keeping its proportions and centred in it.
        /// </summary>
        public static Rectangle StretchTo(this Size source, Size target)
        {
            double scale = CalcScale(source, target);
            var size = new Size((int)Math.Round(source.Width * scale), (int)Math.Round(source.Height * scale));
            var location = new Point((target.Width - size.Width) / 2, (target.Height - size.Height) / 2);
            return new Rectangle(location, size);
        }

        /// <summary>
        /// True when the size fits into the bounds.
        /// </summary>
        public static bool FillsIn(this Size size, Size bounds)
        {
            return size.Width <= bounds.Width && size.Height <= bounds.Height;
        }
    }
}
