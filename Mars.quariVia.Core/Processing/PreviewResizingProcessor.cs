/*
 * Resizes the preview bitmap to TargetSize and scales the face-detection crop and face rectangles
 * by the same factor, so they stay aligned with the new image.
 */
using System.Drawing;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Processing
{
	public class PreviewResizingProcessor : ProcessorBase
	{
		public Size TargetSize { get; set; }

		public override void Process(ProcessorContext context)
		{
			if (TargetSize == context.Preview.Size) return;

			// An empty target is replaced by 1x1, and that value stays in the property.
			if (TargetSize.IsEmpty) TargetSize = new Size(1, 1);
			var currentSize = context.Preview.Size;
			double scale = ResizingUtils.CalcScale(currentSize, TargetSize);
			var result = context.FaceDetectionResult;
			result.Crop = result.Crop.Scale(scale);
			result.Face = result.Face.Scale(scale);
			var r = ResizingUtils.StretchTo(currentSize, TargetSize);
			var resized = new Bitmap(context.Preview, r.Size);
			context.Preview = resized;
		}
	}
}
