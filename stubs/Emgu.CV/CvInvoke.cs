// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System;
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// OpenCV's C functions that quariVia calls. Emgu declares IntPtr parameters and converts images and matrices
    /// implicitly; here the parameters are typed.
    /// </summary>
    public static class CvInvoke
    {
        /// <summary>Looks every channel value of <paramref name="src"/> up in the 256-entry table; src may be dst.</summary>
        public static void cvLUT(CvArray<byte> src, CvArray<byte> dst, CvArray<byte> lut)
        {
            byte[] table = PixelOps.Flat(lut.Pixels);
            if (table.Length != 256)
                throw new ArgumentException("The lookup table must have 256 entries.", "lut");
            byte[] pixels = PixelOps.Flat(src.Pixels);
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = table[pixels[i]];
            Store(pixels, dst);
        }

        /// <summary>
        /// Correlates <paramref name="src"/> with the kernel around <paramref name="anchor"/> ((-1,-1) = centre),
        /// replicated border, rounded and saturated; src may be dst.
        /// </summary>
        public static void cvFilter2D(CvArray<byte> src, CvArray<byte> dst, ConvolutionKernelF kernel, Point anchor)
        {
            Store(PixelOps.Flat(PixelOps.Correlate(src.Pixels, kernel.Values, anchor)), dst);
        }

        private static void Store(byte[] pixels, CvArray<byte> dst)
        {
            byte[,,] target = dst.Pixels;
            if (target.Length != pixels.Length)
                throw new ArgumentException("The destination must have the size and channels of the source.", "dst");
            Buffer.BlockCopy(pixels, 0, target, 0, pixels.Length);
            dst.PixelsChanged();
        }
    }
}
