// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// A contour found by Image.FindContours: its bounding box and the next contour on the same level.
    /// </summary>
    public class Contour<T>
    {
        private readonly Rectangle boundingRectangle;
        private readonly Contour<T> hNext;

        internal Contour(Rectangle boundingRectangle, Contour<T> hNext)
        {
            this.boundingRectangle = boundingRectangle;
            this.hNext = hNext;
        }

        /// <summary>The smallest upright rectangle holding the contour.</summary>
        public Rectangle BoundingRectangle
        {
            get { return boundingRectangle; }
        }

        /// <summary>The next contour on the same level, or null.</summary>
        public Contour<T> HNext
        {
            get { return hNext; }
        }
    }
}
