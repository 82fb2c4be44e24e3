// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System;

namespace Emgu.CV
{
    /// <summary>
    /// Base of images and matrices: a managed array of [rows, cols, channels] that CvInvoke works on.
    /// </summary>
    public abstract class CvArray<TDepth> : IDisposable
        where TDepth : new()
    {
        /// <summary>The pixels; only byte depth is supported.</summary>
        internal byte[,,] data;

        internal CvArray(byte[,,] data)
        {
            // Emgu's arrays also take float, double and other depths.
            if (typeof(TDepth) != typeof(byte))
                throw new NotSupportedException("This stand-in for Emgu CV supports byte depth only.");
            this.data = data;
        }

        /// <summary>The pixels, up to date, before they are read or written.</summary>
        internal virtual byte[,,] Pixels
        {
            get
            {
                if (data == null)
                    throw new ObjectDisposedException(GetType().Name);
                return data;
            }
        }

        /// <summary>Tells that the pixels were written.</summary>
        internal virtual void PixelsChanged()
        {
        }

        public virtual void Dispose()
        {
            data = null;
        }
    }
}
