// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Flags of Image.DetectHaarCascade.
    /// </summary>
    public enum HAAR_DETECTION_TYPE
    {
        /// <summary>
        /// Emgu defines more detection flags.
        /// </summary>
        DO_CANNY_PRUNING = 1
    }
}
