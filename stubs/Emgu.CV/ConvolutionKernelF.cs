// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// A float convolution kernel with its anchor, for CvInvoke.cvFilter2D.
    /// </summary>
    public class ConvolutionKernelF
    {
        private readonly float[,] values;
        private readonly Point center;

        public ConvolutionKernelF(float[,] kernel, Point center)
        {
            values = (float[,])kernel.Clone();
            this.center = center;
        }

        /// <summary>The anchor of the kernel.</summary>
        public Point Center
        {
            get { return center; }
        }

        /// <summary>In Emgu a native pointer; here the kernel itself, which cvFilter2D takes.</summary>
        public ConvolutionKernelF Ptr
        {
            get { return this; }
        }

        internal float[,] Values
        {
            get { return values; }
        }
    }
}
