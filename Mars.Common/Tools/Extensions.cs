/*
 * Extension methods used across the program: string and null checks, iteration with and without an
 * index, disposal of a batch of objects, raising events, running work on a control's thread,
 * scaling rectangles and stamping text over a bitmap. Each method stands alone and keeps no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Mars.Common.Tools
{
    public static class Extensions
    {
        #region Objects and strings

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static void NotNull(this object value, string paramName)
        {
            if (value == null)
            {
                // The exception carries the name the caller passes, so pass the name of the
                // argument being checked.
                throw new ArgumentNullException(paramName);
            }
        }

        #endregion

        #region Sequences

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in items)
            {
                // The index counts items in enumeration order from 0; index++ passes the current
                // value, then advances.
                action(item, index++);
            }
        }

        public static object[] ToObjectArray(this IEnumerable items)
        {
            // Cast<object> boxes value-type items, so a non-generic sequence of ints becomes an
            // object array.
            return items.Cast<object>().ToArray();
        }

        public static void Dispose(this IEnumerable<IDisposable> items)
        {
            foreach (IDisposable item in items)
            {
                // Null entries are skipped. An exception from one Dispose stops the loop, so the
                // remaining items are not disposed.
                if (item != null)
                {
                    item.Dispose();
                }
            }
        }

        #endregion

        #region Events and controls

        public static void RaiseSafe(this EventHandler handler, object sender, EventArgs e)
        {
            // A null handler means there are no subscribers, so raising does nothing.
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Runs the action on the control's thread and waits for it.
        /// </summary>
        public static void SyncInvoke(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks until the control's thread has run the action, and rethrows its
                // exception on the calling thread.
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        #region Drawing

        public static Rectangle Scale(this Rectangle rectangle, double scale)
        {
            // Each coordinate and side is scaled and rounded on its own, with Math.Round rounding
            // halves to even; X 5 scaled by 0.5 gives 2.5, which becomes 2.
            return new Rectangle((int)Math.Round(rectangle.X * scale), (int)Math.Round(rectangle.Y * scale),
                (int)Math.Round(rectangle.Width * scale), (int)Math.Round(rectangle.Height * scale));
        }

        /// <summary>
        /// Writes the text across the middle of the image, large and half transparent.
        /// </summary>
        public static void DrawDemoText(this Bitmap bitmap, string text)
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The font size in pixels is the image width divided by the character count, times
                // 1.2, but at least 8; a 600-pixel image with 10 characters gives 72.
                float size = Math.Max(8f, bitmap.Width / (float)Math.Max(text.Length, 1) * 1.2f);
                using (var font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold, GraphicsUnit.Pixel))
                using (var shadow = new SolidBrush(Color.FromArgb(96, Color.Black)))
                using (var brush = new SolidBrush(Color.FromArgb(128, Color.White)))
                {
                    var bounds = new RectangleF(0, 0, bitmap.Width, bitmap.Height);
                    // The shadow is drawn first, shifted by a twentieth of the font size but at
                    // least one pixel, so the lighter text lies over it.
                    float offset = Math.Max(1f, size / 20);
                    graphics.DrawString(text, font, shadow, new RectangleF(offset, offset, bitmap.Width, bitmap.Height), format);
                    graphics.DrawString(text, font, brush, bounds, format);
                }
            }
        }

        #endregion
    }
}
