/*
 * Finds the largest outlined object in a photo by edge detection and returns its bounding box in
 * the input image's pixel coordinates. The colour overload converts to grayscale and calls the
 * grayscale overload. It then discards a box that covers too much of the frame. The grayscale
 * overload shrinks large images, then blurs, finds edges and picks the biggest contour box,
 * scaling it back afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Mars.Common.Tools;

namespace ImageProcessorModule
{
    public static class BoundingBox
    {
        /// <summary>
        /// Upper bound on the box-to-image area ratio; at or above it FindObject returns
        /// Rectangle.Empty.
        /// </summary>
        private const double ObjectAreaThreshold = 0.9;

        /// <summary>
        /// Finds the bounding rectangle for object on image.
        /// </summary>
        /// <param name="image">Image.</param>        
        /// <returns>The bounding rectangle of the object on the specified image.</returns>
        public static Rectangle FindObject(Image<Bgr, byte> image)
        {
            var grayImage = new Image<Gray, byte>(image.Size);
            grayImage.ConvertFrom(image);
            var rectangle = FindObject(grayImage);
            grayImage.Dispose();
            var hasObject = ObjectIsFound(rectangle, image.Size);
            return hasObject ? rectangle : Rectangle.Empty;
        }

        private static bool ObjectIsFound(Rectangle objectRect, Size imageSize)
        {
            return ((double)DrawingUtils.Area(objectRect) / DrawingUtils.Area(imageSize)) < ObjectAreaThreshold;
        }

        /// <summary>
        /// Finds the bounding rectangle for object on image.
        /// </summary>
        /// <param name="image">Image.</param>        
        /// <returns>The bounding rectangle of the object on the specified image.</returns>
        public static Rectangle FindObject(Image<Gray, byte> image)
        {
            var minImageSize = new Size(4000, 3000);

            // Scale that fits the image inside 4000x3000; e.g. 8000x6000 gives min(0.5, 0.5) =
            // 0.5, while smaller images give 1 or more and stay unscaled.
            var factor = Math.Min((double)minImageSize.Width / image.Cols, (double) minImageSize.Height / image.Rows);
            var resized = factor < 1 ? image.Resize(factor, INTER.CV_INTER_LINEAR) : image;

            var smoothed = resized.SmoothBlur(3, 3);
            var canny = smoothed.Canny(new Gray(30), new Gray(90));
            // One dilation pass thickens edges so nearby edge fragments join into longer contours.
            var edges = canny.Dilate(1);            
            smoothed.Dispose();
            canny.Dispose();

            var contours = edges.FindContours(CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE, RETR_TYPE.CV_RETR_TREE);
            var biggest = default(Rectangle);
            // Only the HNext chain is walked, so only top-level contours compete; strict > keeps
            // the first of equal-area boxes, and no contours leaves an empty rectangle.
            while (contours != null)
            {
                var current = contours.BoundingRectangle;
                if (current.Width * current.Height > biggest.Width * biggest.Height)
                    biggest = current;
                contours = contours.HNext;
            }
            edges.Dispose();
            // Without scaling, resized is the caller's image, so it is disposed only when it is a
            // new copy.
            if (factor < 1) resized.Dispose();

            var result = biggest;

            if (factor < 1)
            {
                // Maps back to original coordinates; with factor 0.5 a box at X=101, width 40
                // becomes X=202, width 80.
                result = new Rectangle(
                    (int)Math.Round(biggest.X / factor),
                    (int)Math.Round(biggest.Y / factor),
                    (int)Math.Round(biggest.Width / factor),
                    (int)Math.Round(biggest.Height / factor));
            }
            return result;
        }
        
    }
}
