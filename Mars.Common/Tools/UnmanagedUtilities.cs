using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mars.Common.Tools
{
    public static class UnmanagedUtilities
    {
        /// <summary>
        /// Restores the window of the handle and brings it in front of the others.
        /// </summary>
        public static void BringAppToFront(IntPtr handle)
        {
            var form = Control.FromHandle(handle) as Form;
            if (form == null)
            {
                return;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            form.TopMost = true;
            form.TopMost = false;
            form.BringToFront();
            form.Activate();
        }

        /// <summary>
        /// Writes the image's pixels for the TWAIN data source: width and height (Int32 each), then the rows
        /// from top to bottom, 3 bytes (blue, green, red) a pixel.
        /// </summary>
        public static void SaveToRaw(Bitmap image, string fileName)
        {
            var bounds = new Rectangle(Point.Empty, image.Size);
            BitmapData data = image.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[image.Width * 3];
                using (var writer = new BinaryWriter(File.Create(fileName)))
                {
                    writer.Write(image.Width);
                    writer.Write(image.Height);
                    for (int y = 0; y < image.Height; y++)
                    {
                        Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, row.Length);
                        writer.Write(row);
                    }
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
        }
    }
}
