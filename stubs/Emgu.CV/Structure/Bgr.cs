// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Drawing;

namespace Emgu.CV.Structure
{
    /// <summary>
    /// A colour of three channels in the order blue, green, red.
    /// </summary>
    public struct Bgr : IColor
    {
        private readonly double blue;
        private readonly double green;
        private readonly double red;

        public Bgr(double blue, double green, double red)
        {
            this.blue = blue;
            this.green = green;
            this.red = red;
        }

        public Bgr(Color winColor)
            : this(winColor.B, winColor.G, winColor.R)
        {
        }

        public double Blue
        {
            get { return blue; }
        }

        public double Green
        {
            get { return green; }
        }

        public double Red
        {
            get { return red; }
        }

        public int Dimension
        {
            get { return 3; }
        }

        public double this[int channel]
        {
            get { return channel == 0 ? blue : channel == 1 ? green : red; }
        }
    }
}
