// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Interpolation methods of Image.Resize.
    /// </summary>
    public enum INTER
    {
        /// <summary>
        /// Emgu defines more interpolation methods.
        /// </summary>
        CV_INTER_LINEAR = 1
    }
}
