// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System;

namespace Emgu.CV
{
    /// <summary>
    /// A matrix of one row, such as a lookup table for CvInvoke.cvLUT.
    /// </summary>
    public class Matrix<TDepth> : CvArray<TDepth>
        where TDepth : new()
    {
        /// <summary>Creates a 1-row matrix holding a copy of <paramref name="data"/>.</summary>
        public Matrix(TDepth[] data)
            : base(new byte[1, data.Length, 1])
        {
            Buffer.BlockCopy(data, 0, this.data, 0, data.Length);
        }
    }
}
