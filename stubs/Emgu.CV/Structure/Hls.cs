// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.Structure
{
    /// <summary>
    /// A colour of three channels in the order hue, lightness, saturation (OpenCV's 8-bit HLS: hue 0-180).
    /// </summary>
    public struct Hls : IColor
    {
        private readonly double hue;
        private readonly double lightness;
        private readonly double saturation;

        public Hls(double hue, double lightness, double saturation)
        {
            this.hue = hue;
            this.lightness = lightness;
            this.saturation = saturation;
        }

        public int Dimension
        {
            get { return 3; }
        }

        public double this[int channel]
        {
            get { return channel == 0 ? hue : channel == 1 ? lightness : saturation; }
        }
    }
}
