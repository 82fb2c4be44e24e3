// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Contour retrieval modes of Image.FindContours.
    /// </summary>
    public enum RETR_TYPE
    {
        /// <summary>
        /// Emgu defines more retrieval modes.
        /// </summary>
        CV_RETR_TREE = 3
    }
}
