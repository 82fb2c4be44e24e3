/*
 * Draws the face detection overlay on the preview under the shared lock. When a face is found, the
 * frame outside the crop turns grey and the crop area keeps its colour. The crop is framed in red
 * if it does not fit, otherwise green, with an optional yellow face rectangle. When no face is
 * found, only an optional small yellow marker is drawn.
 */
using System;
using System.Drawing;
using System.Threading;
using Emgu.CV;
using Emgu.CV.Structure;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	public class FaceDrawingProcessor : ProcessorBase
	{
		/// <summary>
		/// The frame is drawn this many pixels outside the crop so its line does not cover cropped
		/// pixels.
		/// </summary>
		private const int CropPenWidth = 2;

		private readonly Pen yellowPen = new Pen(Brushes.Yellow, 1.0f);
		private readonly Pen greenPen = new Pen(Brushes.Green, 2.0f);
		private readonly Pen redPen = new Pen(Brushes.Red, 2.0f);
		private readonly Rectangle noFaceMark = new Rectangle(20, 20, 4, 4);
		private readonly Point zeroPoint = new Point(0, 0);

		public bool ShowFaceFrame { get; set; }

		public override void Process(ProcessorContext context)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				DrawFace(context.Preview, context.FaceDetectionResult);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(SyncRoot);
			}
		}

		private void DrawFace(Bitmap image, FaceDetectionResult rects)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			// Without a result the preview is left as it is.
			if (rects == null)
				return;
			using (Graphics imageGraphics = Graphics.FromImage(image))
			{
				if (!rects.IsFaceDetected)
				{
					imageGraphics.DrawImage(image, zeroPoint);
					if (ShowFaceFrame)
						imageGraphics.DrawRectangle(yellowPen, noFaceMark);
					return;
				}
				Rectangle cropRect = rects.Crop;
				// A crop at (100, 50) sized 80x60 gives a frame at (98, 48) sized 84x64.
				var cropFrameRect = new Rectangle(cropRect.X - CropPenWidth, cropRect.Y - CropPenWidth, cropRect.Width + CropPenWidth * 2, cropRect.Height + CropPenWidth * 2);
				// The colour crop is copied before the grey image is drawn over the whole frame,
				// then pasted back at the same place.
				using (Bitmap colorCrop = image.Clone(cropRect, image.PixelFormat))
				using (var processed = new Image<Gray, byte>(image))
				{
					imageGraphics.DrawImage(processed.Bitmap, zeroPoint);
					imageGraphics.DrawImage(colorCrop, cropRect);
				}
				imageGraphics.DrawImage(image, cropFrameRect, cropFrameRect, GraphicsUnit.Pixel);
				if (ShowFaceFrame)
					imageGraphics.DrawRectangle(yellowPen, rects.Face);
				imageGraphics.DrawRectangle(rects.NotFit ? redPen : greenPen, cropFrameRect);
			}
		}
	}
}
