/*
 * Plugs face-based object detection into the IImageProcessingAlgorithm contract, delegating the
 * search to IDObjectFinder and taking its texts and test image from resources.
 */
using System.Drawing;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using ImageProcessorModule.Properties;
using Mars.Common;
using Mars.Common.Tools;

namespace ImageProcessorModule
{
    public class IDImageProcessing : IImageProcessingAlgorithm
    {
        /// <summary>
        /// Matched against the ImageProcessingType setting by ImageProcessingAlgoFactory.Create to
        /// select this algorithm.
        /// </summary>
        public const string AlgorithmName = "IDImageProcessing";

        public string Name
        {
            get { return AlgorithmName; }
        }

        public string Title
        {
            get { return Resources.IDImageProcessing_Title; }
        }

        public string ObjectName
        {
            get { return Resources.ObjectName_Face; }
        }

        public Bitmap TestImage
        {
            get { return Resources.IDTestImage; }
        }

        public void ResetSettings()
        {
            // Values are only assigned here; nothing in this method saves the settings.
            Properties.Settings.Default.WidthRatio = 3;
            Properties.Settings.Default.HeightRatio = 4;
            Properties.Settings.Default.HorizontalOffsetV2 = 50;
            Properties.Settings.Default.VerticalOffsetV2 = 40;
            Properties.Settings.Default.ZoomV2 = 40;
        }

        public Rectangle GetObjectRectangle(Image<Bgr, byte> image)
        {
            // Returns Rectangle.Empty when no face is detected.
            return IDObjectFinder.GetObjectRectangle(image);
        }

        public override string ToString()
        {
            return Resources.IDImageProcessing_Description;
        }
    }
}
