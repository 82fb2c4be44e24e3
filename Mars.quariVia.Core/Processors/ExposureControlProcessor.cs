/*
 * Highlights under- and over-exposed pixels of the preview in colours taken from the settings. It
 * converts the preview to HLS, builds two masks from the lightness channel, paints the masked
 * pixels on a BGR copy and makes that copy the new preview.
 */
using System;
using Emgu.CV;
using Emgu.CV.Structure;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	public class ExposureControlProcessor : ProcessorBase
	{
		/// <summary>
		/// These values are read once, when the class is first used, so later changes to the
		/// settings are not picked up.
		/// </summary>
		private static readonly float minLightness = Properties.Settings.Default.ZebraMinLightness;
		private static readonly System.Drawing.Color underExpositionColor = Properties.Settings.Default.ZebraUnderExpositionColor;
		private static readonly float maxLightness = Properties.Settings.Default.ZebraMaxLightness;
		private static readonly System.Drawing.Color overExpositionColor = Properties.Settings.Default.ZebraOverExpositionColor;

		public override void Process(ProcessorContext context)
		{
			var primary = context.Preview;
			var hls = new Image<Hls, byte>(primary);
			Image<Gray, byte> lightness = hls[1];
			// Subtracting 1 makes both limits inclusive. With a minimum of 20, lightness 0 to 19
			// falls at or below threshold 19 and is marked under-exposed; with a maximum of 240,
			// lightness above 239 is marked over-exposed.
			Gray min = new Gray(minLightness - 1.0f);
			Gray max = new Gray(maxLightness - 1.0f);
			Image<Gray, Byte> underExposed = lightness.ThresholdBinaryInv(min, new Gray(255.0f));
			Image<Gray, Byte> overExposed = lightness.ThresholdBinary(max, new Gray(255.0f));

			Image<Bgr, Byte> bgr = new Image<Bgr, Byte>(primary);
			bgr.SetValue(new Bgr(underExpositionColor), underExposed);
			bgr.SetValue(new Bgr(overExpositionColor), overExposed);
			// The intermediate images are disposed below, while bgr is not, since its bitmap
			// becomes the preview.
			context.Preview = bgr.Bitmap;
			hls.Dispose();
			lightness.Dispose();
			underExposed.Dispose();
			overExposed.Dispose();
		}
	}
}
