/*
 * Scales an Emgu CV image to fit given bounds while keeping its aspect ratio, using linear
 * interpolation at the size CalcResultSize picks.
 */
using System;
using System.Drawing;
using System.Linq;

using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

using Mars.Common.Tools;

namespace ImageProcessorModule
{
	internal class ImageResizer
	{
		public Image<Bgr, Byte> Resize(Image<Bgr, Byte> image, Size bounds)
		{
			// Fit the image to boundary
			Size calcSize = CalcResultSize(image.Size, bounds);
			return image.Resize(calcSize.Width, calcSize.Height, INTER.CV_INTER_LINEAR);
		}

		Size CalcResultSize(Size imageSize, Size bounds)
		{
			double imgRatio = (double)imageSize.Width / imageSize.Height;

			// Check 2 sizes
			var calcSizeFitLow = new Size(bounds.Width, (int)Math.Round(bounds.Width / imgRatio));
			// For example, 400x300 into 200x200 gives a width-bound candidate of 200x150 and a
			// height-bound candidate of 267x200. Only the first of these lies within the bounds.
			var calcSizeFitHigh = new Size((int)Math.Round(bounds.Height * imgRatio), bounds.Height);

			Size calcSize = calcSizeFitLow.FillsIn(bounds) ? calcSizeFitLow : calcSizeFitHigh;

			// Rounding can leave a side one pixel short of the bound, and these lines snap it back
			// up, so 200x199 becomes 200x200.
			if (calcSize.Width == bounds.Width && calcSize.Height + 1 == bounds.Height) calcSize.Height = bounds.Height;
			if (calcSize.Width + 1 == bounds.Width && calcSize.Height == bounds.Height) calcSize.Width = bounds.Width;

			// Limit minimum size
			calcSize.Width = Math.Max(5, calcSize.Width);
			calcSize.Height = Math.Max(5, calcSize.Height);
			return calcSize;
		}
	}
}
