/*
 * An object-detection algorithm that takes its title, object name, description and test image from
 * resources. It resets the crop settings and hands rectangle detection to BoundingBox.FindObject.
 */
using System.Drawing;
using ImageProcessorModule.Properties;

using Emgu.CV;
using Emgu.CV.Structure;

namespace ImageProcessorModule
{
	public class ObjectImageProcessing : IImageProcessingAlgorithm
	{
		public const string AlgorithmName = "ObjectImageProcessing";
		public string Name { get { return AlgorithmName; } }

		public string Title { get { return Resources.ObjectImageProcessing_Title; } }

		public string ObjectName { get { return Resources.ObjectName_Object; } }

		public Bitmap TestImage { get { return Resources.ObjectFindTestImage; } }

		/// <summary>
		/// Sets values in memory without saving them. These values differ from the Settings
		/// defaults of 3, 4, 50, 40 and 40.
		/// </summary>
		public void ResetSettings()
		{
			Settings.Default.WidthRatio = 1;
			Settings.Default.HeightRatio = 1;
			Settings.Default.HorizontalOffsetV2 = 50;
			Settings.Default.VerticalOffsetV2 = 50;
			Settings.Default.ZoomV2 = 80;
		}

		public Rectangle GetObjectRectangle(Image<Bgr, byte> image)
		{
			return BoundingBox.FindObject(image);
		}

		public override string ToString()
		{
			return Resources.ObjectImageProcessing_Description;
		}
	}
}
