// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Drawing;

namespace Emgu.CV.Structure
{
    /// <summary>
    /// One object found by a Haar cascade: its rectangle.
    /// </summary>
    public struct MCvAvgComp
    {
        public Rectangle rect;
    }
}
