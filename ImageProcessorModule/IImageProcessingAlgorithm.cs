using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;

namespace ImageProcessorModule
{
    /// <summary>
    /// Finds the object to frame on an image (a face, a document) and names it for the processing form.
    /// </summary>
    public interface IImageProcessingAlgorithm
    {
        string Name { get; }
        string Title { get; }
        string ObjectName { get; }
        Bitmap TestImage { get; }

        void ResetSettings();

        /// <summary>
        /// Callers treat an empty rectangle as meaning that no object was found.
        /// </summary>
        Rectangle GetObjectRectangle(Image<Bgr, byte> image);
    }
}
