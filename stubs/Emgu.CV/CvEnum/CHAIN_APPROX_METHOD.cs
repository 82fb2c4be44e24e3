// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Contour approximation methods of Image.FindContours.
    /// </summary>
    public enum CHAIN_APPROX_METHOD
    {
        /// <summary>
        /// Emgu defines more approximation methods.
        /// </summary>
        CV_CHAIN_APPROX_SIMPLE = 2
    }
}
