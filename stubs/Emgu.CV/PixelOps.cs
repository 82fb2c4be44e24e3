// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
// The pixel work behind Image, CvInvoke and FindContours, done as OpenCV does it, on flat copies of the
// [rows, cols, channels] arrays.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    internal static class PixelOps
    {
        #region Arrays and bitmaps

        internal static byte[] Flat(byte[,,] a)
        {
            var flat = new byte[a.Length];
            Buffer.BlockCopy(a, 0, flat, 0, flat.Length);
            return flat;
        }

        internal static byte[,,] Shape(byte[] flat, int rows, int cols, int channels)
        {
            var a = new byte[rows, cols, channels];
            Buffer.BlockCopy(flat, 0, a, 0, flat.Length);
            return a;
        }

        internal static byte Saturate(double value)
        {
            double v = Math.Round(value);
            return (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
        }

        internal static double[] Values(IColor color)
        {
            var values = new double[color.Dimension];
            for (int c = 0; c < values.Length; c++)
                values[c] = color[c];
            return values;
        }

        /// <summary>Reads any bitmap as B,G,R bytes.</summary>
        internal static byte[,,] FromBitmap(Bitmap bitmap)
        {
            int w = bitmap.Width, h = bitmap.Height;
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var buffer = new byte[bits.Stride * h];
            Marshal.Copy(bits.Scan0, buffer, 0, buffer.Length);
            bitmap.UnlockBits(bits);
            var result = new byte[h, w, 3];
            for (int y = 0; y < h; y++)
                Buffer.BlockCopy(buffer, y * bits.Stride, result, y * w * 3, w * 3);
            return result;
        }

        /// <summary>Writes B,G,R bytes into a 24bpp bitmap of the same size.</summary>
        internal static void ToBitmap(byte[,,] bgr, Bitmap bitmap)
        {
            int w = bitmap.Width, h = bitmap.Height;
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var buffer = new byte[bits.Stride * h];
            for (int y = 0; y < h; y++)
                Buffer.BlockCopy(bgr, y * w * 3, buffer, y * bits.Stride, w * 3);
            Marshal.Copy(buffer, 0, bits.Scan0, buffer.Length);
            bitmap.UnlockBits(bits);
        }

        #endregion

        #region Colour conversion

        /// <summary>
        /// Converts between the colour types (Gray to Bgr, Bgr to Gray or Hls, as OpenCV's cvtColor);
        /// returns <paramref name="src"/> itself when the types are the same.
        /// </summary>
        internal static byte[,,] ConvertColor(byte[,,] src, Type from, Type to)
        {
            if (from == to)
                return src;
            int rows = src.GetLength(0), cols = src.GetLength(1), n = rows * cols;
            byte[] s = Flat(src);
            if (from == typeof(Gray))
            {
                var bgr = new byte[n * 3];
                for (int i = 0; i < n; i++)
                    bgr[3 * i] = bgr[3 * i + 1] = bgr[3 * i + 2] = s[i];
                if (to == typeof(Bgr))
                    return Shape(bgr, rows, cols, 3);
                s = bgr;
                from = typeof(Bgr);
            }
            if (from == typeof(Bgr) && to == typeof(Gray))
            {
                var gray = new byte[n];
                for (int i = 0; i < n; i++)
                    gray[i] = (byte)((s[3 * i] * 1868 + s[3 * i + 1] * 9617 + s[3 * i + 2] * 4899 + 8192) >> 14);
                return Shape(gray, rows, cols, 1);
            }
            if (from == typeof(Bgr) && to == typeof(Hls))
            {
                var hls = new byte[n * 3];
                for (int i = 0; i < n * 3; i += 3)
                    BgrToHls(s, i, hls);
                return Shape(hls, rows, cols, 3);
            }
            // Conversions other than Gray to Bgr, Bgr to Gray, Bgr to Hls and Gray to Hls (which
            // goes through Bgr) throw here in this stub, while OpenCV's cvtColor also converts to
            // other colour spaces such as Hsv or Lab.
            throw new NotSupportedException("This stand-in for Emgu CV does not convert " + from.Name + " to " + to.Name + ".");
        }

        // OpenCV's RGB2HLS on values scaled to 0..1, stored as H/2, L*255, S*255.
        private static void BgrToHls(byte[] s, int i, byte[] d)
        {
            float b = s[i] / 255f, g = s[i + 1] / 255f, r = s[i + 2] / 255f;
            float vmax = Math.Max(r, Math.Max(g, b)), vmin = Math.Min(r, Math.Min(g, b));
            float diff = vmax - vmin, l = (vmax + vmin) * 0.5f, h = 0, sat = 0;
            if (diff > 1.1920929e-7f)
            {
                sat = l < 0.5f ? diff / (vmax + vmin) : diff / (2 - vmax - vmin);
                diff = 60f / diff;
                if (vmax == r)
                    h = (g - b) * diff;
                else if (vmax == g)
                    h = (b - r) * diff + 120f;
                else
                    h = (r - g) * diff + 240f;
                if (h < 0)
                    h += 360f;
            }
            d[i] = Saturate(h * 0.5f);
            d[i + 1] = Saturate(l * 255f);
            d[i + 2] = Saturate(sat * 255f);
        }

        #endregion

        #region Resize and filters

        /// <summary>Bilinear resize as OpenCV's INTER_LINEAR: pixel-centre mapping, 11-bit fixed-point weights.</summary>
        internal static byte[,,] Resize(byte[,,] src, int width, int height)
        {
            int rows = src.GetLength(0), cols = src.GetLength(1), ch = src.GetLength(2);
            byte[] s = Flat(src), d = new byte[width * height * ch];
            int[] x0, x1, wx, y0, y1, wy;
            LinearTaps(cols, width, out x0, out x1, out wx);
            LinearTaps(rows, height, out y0, out y1, out wy);
            for (int y = 0; y < height; y++)
            {
                int r0 = y0[y] * cols, r1 = y1[y] * cols;
                for (int x = 0; x < width; x++)
                {
                    for (int c = 0; c < ch; c++)
                    {
                        int top = s[(r0 + x0[x]) * ch + c] * (2048 - wx[x]) + s[(r0 + x1[x]) * ch + c] * wx[x];
                        int bottom = s[(r1 + x0[x]) * ch + c] * (2048 - wx[x]) + s[(r1 + x1[x]) * ch + c] * wx[x];
                        d[(y * width + x) * ch + c] = (byte)((top * (2048 - wy[y]) + bottom * wy[y] + (1 << 21)) >> 22);
                    }
                }
            }
            return Shape(d, height, width, ch);
        }

        private static void LinearTaps(int srcLength, int dstLength, out int[] i0, out int[] i1, out int[] w1)
        {
            double scale = (double)srcLength / dstLength;
            i0 = new int[dstLength];
            i1 = new int[dstLength];
            w1 = new int[dstLength];
            for (int i = 0; i < dstLength; i++)
            {
                double f = (i + 0.5) * scale - 0.5;
                int k = (int)Math.Floor(f);
                f = k < 0 || k >= srcLength - 1 ? 0 : f - k;
                k = Math.Min(Math.Max(k, 0), srcLength - 1);
                i0[i] = k;
                i1[i] = Math.Min(k + 1, srcLength - 1);
                w1[i] = 2048 - (int)Math.Round((1 - f) * 2048);
            }
        }

        /// <summary>Correlation with a kernel, replicated border, rounded and saturated (OpenCV's filter2D).</summary>
        internal static byte[,,] Correlate(byte[,,] src, float[,] kernel, Point anchor)
        {
            int rows = src.GetLength(0), cols = src.GetLength(1), ch = src.GetLength(2);
            int kh = kernel.GetLength(0), kw = kernel.GetLength(1);
            int ax = anchor.X < 0 ? kw / 2 : anchor.X, ay = anchor.Y < 0 ? kh / 2 : anchor.Y;
            byte[] s = Flat(src), d = new byte[s.Length];
            var weights = new float[kh * kw];
            Buffer.BlockCopy(kernel, 0, weights, 0, weights.Length * sizeof(float));
            var taps = new int[kh * kw];
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    for (int i = 0; i < kh; i++)
                    {
                        int row = Math.Min(Math.Max(y + i - ay, 0), rows - 1) * cols;
                        for (int j = 0; j < kw; j++)
                            taps[i * kw + j] = (row + Math.Min(Math.Max(x + j - ax, 0), cols - 1)) * ch;
                    }
                    for (int c = 0; c < ch; c++)
                    {
                        float sum = 0;
                        for (int t = 0; t < taps.Length; t++)
                            sum += weights[t] * s[taps[t] + c];
                        d[(y * cols + x) * ch + c] = Saturate(sum);
                    }
                }
            }
            return Shape(d, rows, cols, ch);
        }

        /// <summary>Dilation with a 3×3 rectangle; pixels outside the image are ignored.</summary>
        internal static byte[,,] Dilate(byte[,,] src, int iterations)
        {
            int rows = src.GetLength(0), cols = src.GetLength(1), ch = src.GetLength(2);
            byte[] s = Flat(src);
            for (int n = 0; n < iterations; n++)
            {
                var d = new byte[s.Length];
                for (int y = 0; y < rows; y++)
                    for (int x = 0; x < cols; x++)
                        for (int c = 0; c < ch; c++)
                        {
                            byte max = 0;
                            for (int yy = Math.Max(y - 1, 0); yy <= Math.Min(y + 1, rows - 1); yy++)
                                for (int xx = Math.Max(x - 1, 0); xx <= Math.Min(x + 1, cols - 1); xx++)
                                    max = Math.Max(max, s[(yy * cols + xx) * ch + c]);
                            d[(y * cols + x) * ch + c] = max;
                        }
                s = d;
            }
            return Shape(s, rows, cols, ch);
        }

        #endregion

        #region Canny and contours

        /// <summary>
        /// OpenCV's Canny on one channel: 3×3 Sobel (replicated border), L1 magnitude, non-maximum suppression
        /// along the gradient direction, hysteresis over 8 neighbours. Returns 0/255.
        /// </summary>
        internal static byte[] Canny(byte[] s, int w, int h, double threshold1, double threshold2)
        {
            int low = (int)Math.Floor(Math.Min(threshold1, threshold2));
            int high = (int)Math.Floor(Math.Max(threshold1, threshold2));
            int n = w * h;
            int[] dx = new int[n], dy = new int[n], mag = new int[n];
            for (int y = 0; y < h; y++)
            {
                int up = Math.Max(y - 1, 0) * w, row = y * w, down = Math.Min(y + 1, h - 1) * w;
                for (int x = 0; x < w; x++)
                {
                    int left = Math.Max(x - 1, 0), right = Math.Min(x + 1, w - 1);
                    int gx = s[up + right] + 2 * s[row + right] + s[down + right] - s[up + left] - 2 * s[row + left] - s[down + left];
                    int gy = s[down + left] + 2 * s[down + x] + s[down + right] - s[up + left] - 2 * s[up + x] - s[up + right];
                    dx[row + x] = gx;
                    dy[row + x] = gy;
                    mag[row + x] = Math.Abs(gx) + Math.Abs(gy);
                }
            }

            const int Shift = 15;
            int tg22 = (int)(0.4142135623730950488 * (1 << Shift) + 0.5);
            var map = new byte[n]; // 1 = weak edge, 2 = strong edge
            var stack = new int[n];
            int top = 0;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x, m = mag[i];
                    if (m <= low)
                        continue;
                    int ax = Math.Abs(dx[i]), ay = Math.Abs(dy[i]) << Shift, tg22x = ax * tg22;
                    bool isMax;
                    if (ay < tg22x)
                        isMax = m > Mag(mag, w, h, x - 1, y) && m >= Mag(mag, w, h, x + 1, y);
                    else if (ay > tg22x + (ax << (Shift + 1)))
                        isMax = m > Mag(mag, w, h, x, y - 1) && m >= Mag(mag, w, h, x, y + 1);
                    else
                    {
                        int sign = (dx[i] ^ dy[i]) < 0 ? -1 : 1;
                        isMax = m > Mag(mag, w, h, x - sign, y - 1) && m > Mag(mag, w, h, x + sign, y + 1);
                    }
                    if (!isMax)
                        continue;
                    map[i] = (byte)(m > high ? 2 : 1);
                    if (m > high)
                        stack[top++] = i;
                }
            }

            while (top > 0)
            {
                int i = stack[--top], x = i % w, y = i / w;
                for (int yy = Math.Max(y - 1, 0); yy <= Math.Min(y + 1, h - 1); yy++)
                    for (int xx = Math.Max(x - 1, 0); xx <= Math.Min(x + 1, w - 1); xx++)
                        if (map[yy * w + xx] == 1)
                        {
                            map[yy * w + xx] = 2;
                            stack[top++] = yy * w + xx;
                        }
            }

            for (int i = 0; i < n; i++)
                map[i] = (byte)(map[i] == 2 ? 255 : 0);
            return map;
        }

        private static int Mag(int[] mag, int w, int h, int x, int y)
        {
            return x < 0 || y < 0 || x >= w || y >= h ? 0 : mag[y * w + x];
        }

        /// <summary>
        /// The bounding boxes of the top-level contours that OpenCV's findContours gives, in raster order:
        /// the 1-pixel image border counts as background; a component of 8-connected non-zero pixels is top
        /// level when it touches the outer background (the 4-connected zero region reached from the border).
        /// </summary>
        internal static List<Rectangle> TopLevelComponents(byte[] s, int w, int h)
        {
            int n = w * h;
            var foreground = new bool[n];
            for (int y = 1; y < h - 1; y++)
                for (int x = 1; x < w - 1; x++)
                    foreground[y * w + x] = s[y * w + x] != 0;

            // The border is all background and 4-connected, so the flood from the corner reaches all of it.
            var outer = new bool[n];
            var stack = new int[n];
            int top = 0;
            outer[0] = true;
            stack[top++] = 0;
            while (top > 0)
            {
                int i = stack[--top], x = i % w;
                if (x > 0)
                    Spread(i - 1, outer, foreground, stack, ref top);
                if (x < w - 1)
                    Spread(i + 1, outer, foreground, stack, ref top);
                if (i >= w)
                    Spread(i - w, outer, foreground, stack, ref top);
                if (i + w < n)
                    Spread(i + w, outer, foreground, stack, ref top);
            }

            var boxes = new List<Rectangle>();
            var seen = new bool[n];
            for (int start = 0; start < n; start++)
            {
                if (!foreground[start] || seen[start])
                    continue;
                // The pixel above the first pixel of a component lies in the region around it.
                bool topLevel = outer[start - w];
                int minX = w, minY = h, maxX = 0, maxY = 0;
                seen[start] = true;
                stack[top++] = start;
                while (top > 0)
                {
                    int i = stack[--top], x = i % w, y = i / w;
                    minX = Math.Min(minX, x);
                    maxX = Math.Max(maxX, x);
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);
                    for (int yy = y - 1; yy <= y + 1; yy++)
                        for (int xx = x - 1; xx <= x + 1; xx++)
                            if (foreground[yy * w + xx] && !seen[yy * w + xx])
                            {
                                seen[yy * w + xx] = true;
                                stack[top++] = yy * w + xx;
                            }
                }
                if (topLevel)
                    boxes.Add(Rectangle.FromLTRB(minX, minY, maxX + 1, maxY + 1));
            }
            return boxes;
        }

        private static void Spread(int j, bool[] outer, bool[] foreground, int[] stack, ref int top)
        {
            if (outer[j] || foreground[j])
                return;
            outer[j] = true;
            stack[top++] = j;
        }

        #endregion
    }
}
