/*
 * Detects faces with a Haar cascade and reduces the detections to one rectangle. It takes the
 * topmost detection, then descends into any detection nested inside it. The cascade file and
 * detector parameters come from a shared FaceDetectorConfiguration. If that configuration gives no
 * file path, FaceDetectData.xml in the application base directory is used.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;

namespace ImageProcessorModule
{
    /// <summary>
    /// Finds face rectangle on image.
    /// </summary>
    internal static class IDObjectFinder
    {   
        private static readonly FaceDetectorConfiguration configuration = new FaceDetectorConfiguration();

        public static Rectangle GetObjectRectangle(Image<Bgr, byte> image)
        {
            var rects = FindFaces(image);
            return GetFaceRectangle(rects.ToArray());
        }

        private static List<Rectangle> FindFaces(Image<Bgr, byte> image)
        {
            string haarCascadeFile =
                configuration.XmlFilePath ??
                Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "FaceDetectData.xml");

            // Minimum face side as a fraction of the shorter image side; e.g. 1000x800 with
            // MinSize 0.1 gives 80 pixels.
            int minSize = (int)(System.Math.Min(image.Height, image.Width) * configuration.MinSize);

            // The cascade file is loaded again on every call.
            var cascade = new HaarCascade(haarCascadeFile);
            var faces = image.DetectHaarCascade(
                cascade,
                configuration.ScaleFactor,
                configuration.MinNeighbors,
                Emgu.CV.CvEnum.HAAR_DETECTION_TYPE.DO_CANNY_PRUNING,
                new Size(minSize, minSize));

            var rects = new List<Rectangle>();

            if (faces.Length > 0)
            {
                // Only the first array of detections is used.
                rects.AddRange(faces[0].Select(f => f.rect));
            }
            return rects;
        }

        private static Rectangle GetFaceRectangle(Rectangle[] rectangles)
        {
            if (rectangles.Length == 0)
                return Rectangle.Empty;

            // Smallest Y wins; on equal Y the earlier detection is kept.
            var rectagleAtTop = rectangles[0];
            foreach (var rectangle in rectangles)
            {
                if (rectangle.Y < rectagleAtTop.Y)
                {
                    rectagleAtTop = rectangle;
                }
            }
            return GetDeepestRectangle(rectangles, rectagleAtTop);
        }

        /// <summary>
        /// Recursively moves into a rectangle contained in the current one; identical rectangles
        /// are skipped, so each step goes to a strictly smaller box and the recursion ends. When
        /// several are contained, the last match in array order wins. Example: A contains B, which
        /// contains C, so the result is C.
        /// </summary>
        private static Rectangle GetDeepestRectangle(Rectangle[] rects, Rectangle rectangle)
        {
            var result = rectangle;
            foreach (var rect in rects)
            {
                if (rect == rectangle)
                    continue;
                if (rectangle.Contains(rect))
                    result = GetDeepestRectangle(rects, rect);
            }
            return result;
        }        
    }
}
