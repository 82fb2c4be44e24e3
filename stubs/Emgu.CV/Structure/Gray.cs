// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.Structure
{
    /// <summary>
    /// A colour of one channel, the intensity.
    /// </summary>
    public struct Gray : IColor
    {
        private readonly double intensity;

        public Gray(double intensity)
        {
            this.intensity = intensity;
        }

        public int Dimension
        {
            get { return 1; }
        }

        public double this[int channel]
        {
            get { return intensity; }
        }
    }
}
