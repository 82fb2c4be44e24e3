// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.Structure
{
    /// <summary>
    /// A colour type of an image: its number of channels and its channel values.
    /// </summary>
    public interface IColor
    {
        /// <summary>The number of channels.</summary>
        int Dimension { get; }

        /// <summary>The value of one channel, in the image's channel order.</summary>
        double this[int channel] { get; }
    }
}
