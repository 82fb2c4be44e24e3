/*
 * Carries one frame through the processors: the source bitmap, a preview they may replace or draw
 * on, the face detection result and the EXIF property items.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Mars.quariVia.Core.Processors;

namespace Mars.quariVia.Core.Processing
{
	public class ProcessorContext
	{
		public Bitmap Source { get; internal set; }

		public Bitmap Preview { get; set; }

		public FaceDetectionResult FaceDetectionResult { get; set; }

		public PropertyItem[] PropertyItems { get; internal set; }

		public ProcessorContext()
		{
			FaceDetectionResult = new FaceDetectionResult();
		}
	}
}
