// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// An image of colour type <typeparamref name="TColor"/> (Bgr, Gray, Hls) and byte depth, held in a managed
    /// [rows, cols, channels] array (B,G,R order for Bgr). The ROI limits Size and Copy(); the other operations
    /// work on the whole image (quariVia sets an ROI only to copy it).
    /// </summary>
    /// <remarks>
    /// Emgu's Bitmap is a view sharing the image's memory. libgdiplus can't draw on such a view, so here the image
    /// keeps one 24bpp Bitmap and syncs it lazily: the Bitmap getter refreshes it when the pixels may have changed
    /// and hands it out; the next pixel access first copies the handed-out bitmap (which may have been drawn on)
    /// back into the array. There is no finalizer: a handed-out bitmap stays valid until the image is disposed.
    /// </remarks>
    public class Image<TColor, TDepth> : CvArray<TDepth>, IImage
        where TColor : struct, IColor
        where TDepth : new()
    {
        private Rectangle roi;
        private Bitmap bitmap;
        private bool bitmapOut;   // handed out since the last sync: it may have been drawn on
        private bool bitmapStale; // the pixels may have changed since the bitmap was written

        #region Constructors

        /// <summary>Creates an image from a bitmap of any pixel format, converted to <typeparamref name="TColor"/>.</summary>
        public Image(Bitmap bmp)
            : base(PixelOps.ConvertColor(PixelOps.FromBitmap(bmp), typeof(Bgr), typeof(TColor)))
        {
        }

        /// <summary>Creates a black image.</summary>
        public Image(Size size)
            : base(new byte[size.Height, size.Width, default(TColor).Dimension])
        {
        }

        internal Image(byte[,,] data)
            : base(data)
        {
        }

        #endregion

        #region Size, ROI, pixels and bitmap

        public Size Size
        {
            get { return roi.IsEmpty ? new Size(base.Pixels.GetLength(1), base.Pixels.GetLength(0)) : roi.Size; }
        }

        public int Width
        {
            get { return Size.Width; }
        }

        public int Height
        {
            get { return Size.Height; }
        }

        public int Rows
        {
            get { return Size.Height; }
        }

        public int Cols
        {
            get { return Size.Width; }
        }

        /// <summary>The region of interest; Rectangle.Empty resets it to the whole image.</summary>
        public Rectangle ROI
        {
            get { return roi.IsEmpty ? new Rectangle(Point.Empty, Size) : roi; }
            set
            {
                roi = Rectangle.Empty;
                if (!value.IsEmpty)
                    roi = Rectangle.Intersect(value, new Rectangle(Point.Empty, Size));
            }
        }

        /// <summary>The pixel array [row, column, channel] itself (of the whole image).</summary>
        public TDepth[,,] Data
        {
            get
            {
                byte[,,] pixels = Pixels;
                PixelsChanged();
                return (TDepth[,,])(object)pixels;
            }
        }

        internal override byte[,,] Pixels
        {
            get
            {
                byte[,,] pixels = base.Pixels;
                if (bitmapOut)
                {
                    bitmapOut = false;
                    if (BitmapFits())
                    {
                        byte[,,] drawn = PixelOps.ConvertColor(PixelOps.FromBitmap(bitmap), typeof(Bgr), typeof(TColor));
                        Buffer.BlockCopy(drawn, 0, pixels, 0, pixels.Length);
                    }
                }
                return pixels;
            }
        }

        internal override void PixelsChanged()
        {
            bitmapStale = true;
        }

        /// <summary>The whole image as a 24bpp bitmap (gray as R=G=B); drawing on it changes the image.</summary>
        public Bitmap Bitmap
        {
            get
            {
                // No sync back here: a handed-out bitmap is never older than the pixels.
                byte[,,] pixels = base.Pixels;
                if (!BitmapFits())
                {
                    bitmap = new Bitmap(pixels.GetLength(1), pixels.GetLength(0), PixelFormat.Format24bppRgb);
                    bitmapStale = true;
                }
                if (bitmapStale)
                {
                    PixelOps.ToBitmap(PixelOps.ConvertColor(pixels, typeof(TColor), typeof(Bgr)), bitmap);
                    bitmapStale = false;
                }
                bitmapOut = true;
                return bitmap;
            }
        }

        // False when there is no bitmap or a caller changed its size (RotateFlip): then it is the caller's.
        private bool BitmapFits()
        {
            return bitmap != null && bitmap.Width == data.GetLength(1) && bitmap.Height == data.GetLength(0);
        }

        #endregion

        #region Copies and conversions

        /// <summary>A deep copy of the whole image, with its ROI.</summary>
        public Image<TColor, TDepth> Clone()
        {
            var clone = new Image<TColor, TDepth>((byte[,,])Pixels.Clone());
            clone.roi = roi;
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>A copy of the ROI region only.</summary>
        public Image<TColor, TDepth> Copy()
        {
            byte[,,] pixels = Pixels;
            if (roi.IsEmpty)
                return new Image<TColor, TDepth>((byte[,,])pixels.Clone());
            int cols = pixels.GetLength(1), ch = pixels.GetLength(2), rowBytes = roi.Width * ch;
            var region = new byte[roi.Height, roi.Width, ch];
            for (int y = 0; y < roi.Height; y++)
                Buffer.BlockCopy(pixels, ((roi.Y + y) * cols + roi.X) * ch, region, y * rowBytes, rowBytes);
            return new Image<TColor, TDepth>(region);
        }

        /// <summary>Bilinear resize to ((int)(Width * scale), (int)(Height * scale)).</summary>
        public Image<TColor, TDepth> Resize(double scale, INTER interpolationType)
        {
            return Resize((int)(Width * scale), (int)(Height * scale), interpolationType);
        }

        /// <summary>Bilinear resize (OpenCV's INTER_LINEAR).</summary>
        public Image<TColor, TDepth> Resize(int width, int height, INTER interpolationType)
        {
            return new Image<TColor, TDepth>(PixelOps.Resize(Pixels, width, height));
        }

        public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth>()
            where TOtherColor : struct, IColor
            where TOtherDepth : new()
        {
            byte[,,] pixels = Pixels;
            byte[,,] converted = PixelOps.ConvertColor(pixels, typeof(TColor), typeof(TOtherColor));
            return new Image<TOtherColor, TOtherDepth>(converted == pixels ? (byte[,,])pixels.Clone() : converted);
        }

        /// <summary>Converts <paramref name="srcImage"/> into this image's pixels; the sizes must match.</summary>
        public void ConvertFrom<TSrcColor, TSrcDepth>(Image<TSrcColor, TSrcDepth> srcImage)
            where TSrcColor : struct, IColor
            where TSrcDepth : new()
        {
            byte[,,] converted = PixelOps.ConvertColor(srcImage.Pixels, typeof(TSrcColor), typeof(TColor));
            byte[,,] pixels = Pixels;
            if (converted.GetLength(0) != pixels.GetLength(0) || converted.GetLength(1) != pixels.GetLength(1))
                throw new ArgumentException("The source image must have the same size.", "srcImage");
            Buffer.BlockCopy(converted, 0, pixels, 0, pixels.Length);
            PixelsChanged();
        }

        /// <summary>A copy of one channel.</summary>
        public Image<Gray, TDepth> this[int channel]
        {
            get
            {
                byte[,,] pixels = Pixels;
                int rows = pixels.GetLength(0), cols = pixels.GetLength(1);
                var plane = new byte[rows, cols, 1];
                for (int y = 0; y < rows; y++)
                    for (int x = 0; x < cols; x++)
                        plane[y, x, 0] = pixels[y, x, channel];
                return new Image<Gray, TDepth>(plane);
            }
        }

        #endregion

        #region Pixel operations

        /// <summary>Per channel: src &gt; threshold ? maxValue : 0.</summary>
        public Image<TColor, TDepth> ThresholdBinary(TColor threshold, TColor maxValue)
        {
            return Threshold(threshold, maxValue, false);
        }

        /// <summary>Per channel: src &gt; threshold ? 0 : maxValue.</summary>
        public Image<TColor, TDepth> ThresholdBinaryInv(TColor threshold, TColor maxValue)
        {
            return Threshold(threshold, maxValue, true);
        }

        private Image<TColor, TDepth> Threshold(TColor threshold, TColor maxValue, bool inverse)
        {
            double[] t = PixelOps.Values(threshold), m = PixelOps.Values(maxValue);
            int ch = t.Length;
            var max = new byte[ch];
            for (int c = 0; c < ch; c++)
            {
                t[c] = Math.Floor(t[c]);
                max[c] = PixelOps.Saturate(m[c]);
            }
            byte[,,] pixels = Pixels;
            byte[] flat = PixelOps.Flat(pixels);
            for (int i = 0; i < flat.Length; i++)
                flat[i] = (flat[i] > t[i % ch]) != inverse ? max[i % ch] : (byte)0;
            return new Image<TColor, TDepth>(PixelOps.Shape(flat, pixels.GetLength(0), pixels.GetLength(1), ch));
        }

        /// <summary>Sets the pixels where <paramref name="mask"/> is not zero to <paramref name="color"/>.</summary>
        public void SetValue(TColor color, Image<Gray, byte> mask)
        {
            double[] values = PixelOps.Values(color);
            byte[,,] pixels = Pixels, maskPixels = mask.Pixels;
            for (int y = 0; y < pixels.GetLength(0); y++)
                for (int x = 0; x < pixels.GetLength(1); x++)
                    if (maskPixels[y, x, 0] != 0)
                        for (int c = 0; c < values.Length; c++)
                            pixels[y, x, c] = PixelOps.Saturate(values[c]);
            PixelsChanged();
        }

        /// <summary>Normalised box blur of width × height, replicated border.</summary>
        public Image<TColor, TDepth> SmoothBlur(int width, int height)
        {
            var kernel = new float[height, width];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    kernel[i, j] = 1f / (width * height);
            return new Image<TColor, TDepth>(PixelOps.Correlate(Pixels, kernel, new Point(-1, -1)));
        }

        /// <summary>Canny edges (of the gray image) with the two thresholds, either order: 0/255.</summary>
        public Image<Gray, TDepth> Canny(TColor thresh, TColor threshLinking)
        {
            byte[,,] gray = PixelOps.ConvertColor(Pixels, typeof(TColor), typeof(Gray));
            int rows = gray.GetLength(0), cols = gray.GetLength(1);
            byte[] edges = PixelOps.Canny(PixelOps.Flat(gray), cols, rows, thresh[0], threshLinking[0]);
            return new Image<Gray, TDepth>(PixelOps.Shape(edges, rows, cols, 1));
        }

        /// <summary>Dilation with a 3×3 rectangle, <paramref name="iterations"/> times.</summary>
        public Image<TColor, TDepth> Dilate(int iterations)
        {
            return new Image<TColor, TDepth>(PixelOps.Dilate(Pixels, iterations));
        }

        /// <summary>
        /// The top-level contours of the non-zero pixels (of the gray image), chained through HNext, or null.
        /// Only their bounding rectangles are kept, so the approximation method does not matter.
        /// </summary>
        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type)
        {
            byte[,,] gray = PixelOps.ConvertColor(Pixels, typeof(TColor), typeof(Gray));
            var boxes = PixelOps.TopLevelComponents(PixelOps.Flat(gray), gray.GetLength(1), gray.GetLength(0));
            Contour<Point> first = null;
            for (int i = boxes.Count - 1; i >= 0; i--)
                first = new Contour<Point>(boxes[i], first);
            return first;
        }

        /// <summary>
        /// Runs the cascade on the gray image. Emgu gives one result array per channel; here there is one, of the
        /// gray image. DO_CANNY_PRUNING only lets OpenCV skip windows with too few edges, a speed-up: every window
        /// is evaluated here.
        /// </summary>
        public MCvAvgComp[][] DetectHaarCascade(HaarCascade haarObj, double scaleFactor, int minNeighbors, HAAR_DETECTION_TYPE flag, Size minSize)
        {
            byte[,,] gray = PixelOps.ConvertColor(Pixels, typeof(TColor), typeof(Gray));
            return new[] { haarObj.Detect(gray, scaleFactor, minNeighbors, minSize) };
        }

        #endregion

        /// <summary>Frees the pixels and the bitmap; disposing twice is harmless.</summary>
        public override void Dispose()
        {
            if (bitmap != null)
                bitmap.Dispose();
            bitmap = null;
            bitmapOut = false;
            base.Dispose();
        }
    }
}
