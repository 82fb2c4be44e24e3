// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System;
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// An image of any colour and depth, as the UI sees it.
    /// </summary>
    public interface IImage : IDisposable, ICloneable
    {
        /// <summary>The size of the image (of its ROI when one is set).</summary>
        Size Size { get; }

        /// <summary>The image as a 24bpp bitmap that stays in step with the pixels.</summary>
        Bitmap Bitmap { get; }
    }
}
