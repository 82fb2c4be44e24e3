using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace BackgroundCorrection
{
	/// <summary>
	/// Corrects the brightness and the colour of the backdrop of a portrait, in place on a 24 or 32 bpp <see cref="Bitmap"/>.
	/// The backdrop is measured on the side strips: the left and the right tenth of the width over the upper
	/// two thirds of the height, which a head-and-shoulders portrait leaves to the backdrop.
	/// </summary>
	public class BackgroundCorrector
	{
		/// <summary>
		/// These fields are set by Correct and valid only during it, so one instance must not
		/// correct on two threads at once.
		/// </summary>
		int width;
		int height;
		int stride;
		int bytesPerPixel;

		public Bitmap Bitmap { get; set; }

		#region Corrections

		/// <summary>
		/// Automatic levels normalisation: scales the levels so the white reference reaches 255 + <paramref name="whiteOffset"/>.
		/// </summary>
		/// <param name="whiteOffset">Offset of the target level from pure white, in levels (-4 puts the reference at 251, just short of clipping).</param>
		/// <param name="maxGain">The highest gain applied (1.38), so a dark frame or one without backdrop is not blown up;
		/// the gains of the channels are lowered together, keeping their ratios.</param>
		/// <param name="perChannel">Scales each channel on its own reference, which also neutralises the tint of the reference;
		/// otherwise one gain for all channels, on the mean of the references.</param>
		/// <param name="bySides">The reference is the average of the side strips (the backdrop); otherwise the brightest
		/// levels of the whole image (the 99th percentile of each channel).</param>
		public void AutoNormalize(int whiteOffset, double maxGain, bool perChannel, bool bySides)
		{
			Correct(pixels =>
				{
					double[] levels = bySides ? SidesAverage(pixels) : BrightLevels(pixels);
					if (!perChannel)
						levels = Uniform(levels.Average());
					// Example: whiteOffset -4 and a level of 200 give 251 / 200 = 1.255.
					// Max(level, 1) keeps a black channel from dividing by zero.
					double[] gains = levels.Select(level => (255 + whiteOffset) / Math.Max(level, 1)).ToArray();
					// Example: gains { 1.5, 1.2, 1.0 } and maxGain 1.38 give excess 1.087 and
					// gains { 1.38, 1.104, 0.92 }. Gains already within the limit are left as they
					// are.
					double excess = Math.Max(1, gains.Max() / maxGain);
					return gains.Select(gain => gain / excess).ToArray();
				});
		}

		/// <summary>
		/// Scales all channels with one gain so the mean level of the side strips (the backdrop) reaches
		/// <paramref name="gain"/> × 255; above 1 the backdrop is pushed past white and clipped.
		/// </summary>
		public void NormalizeBySidesAvg(double gain)
		{
			// Example: gain 1.05 and a backdrop mean of 200 give 1.05 × 255 / 200 ≈ 1.34 for every
			// channel.
			Correct(pixels => Uniform(gain * 255 / Math.Max(SidesAverage(pixels).Average(), 1)));
		}

		/// <summary>
		/// Scales each channel so the side strips (the backdrop) get the colour balance of <paramref name="gain"/>
		/// and keep their mean level: gains { 1, 1, 1 } make the backdrop neutral gray.
		/// </summary>
		/// <param name="gain">Red, green and blue of the backdrop relative to its mean level.</param>
		public void Whitebalance(double[] gain)
		{
			Correct(pixels =>
				{
					double[] levels = SidesAverage(pixels);
					double mean = levels.Average();
					// the bytes of a pixel are blue, green, red
					return new[] { gain[2] * mean / Math.Max(levels[0], 1), gain[1] * mean / Math.Max(levels[1], 1), gain[0] * mean / Math.Max(levels[2], 1) };
				});
		}

		#endregion

		#region Pixels

		/// <summary>
		/// Copies the pixels out, multiplies the blue, green and red levels by the gains measured on them and copies them back.
		/// </summary>
		void Correct(Func<byte[], double[]> measureGains)
		{
			BitmapData data = Bitmap.LockBits(new Rectangle(Point.Empty, Bitmap.Size), ImageLockMode.ReadWrite, Bitmap.PixelFormat);
			try
			{
				width = data.Width;
				height = data.Height;
				stride = data.Stride;
				// Only 3 or 4 bytes per pixel index correctly; the loops assume blue, green, red
				// in the first three bytes.
				bytesPerPixel = Image.GetPixelFormatSize(data.PixelFormat) / 8;
				// stride × height includes the row padding, which is copied back unchanged.
				var pixels = new byte[stride * height];
				Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
				Scale(pixels, measureGains(pixels));
				Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			}
			finally
			{
				Bitmap.UnlockBits(data);
			}
		}

		void Scale(byte[] pixels, double[] gains)
		{
			var tables = new byte[3, 256];
			for (int c = 0; c < 3; c++)
				for (int level = 0; level < 256; level++)
					tables[c, level] = (byte)Math.Min(255, Math.Round(level * gains[c]));

			for (int y = 0; y < height; y++)
				for (int i = y * stride, end = i + width * bytesPerPixel; i < end; i += bytesPerPixel)
					for (int c = 0; c < 3; c++)
						pixels[i + c] = tables[c, pixels[i + c]];
		}

		double[] SidesAverage(byte[] pixels)
		{
			// At least one column and one row, so tiny images still measure something. Example:
			// 640 × 480 gives strips 64 wide over 320 rows.
			int strip = Math.Max(1, width / 10);
			int rows = Math.Max(1, height * 2 / 3);
			var sums = new double[3];
			for (int y = 0; y < rows; y++)
				for (int x = 0; x < strip; x++)
				{
					int left = y * stride + x * bytesPerPixel;
					int right = y * stride + (width - 1 - x) * bytesPerPixel;
					for (int c = 0; c < 3; c++)
						sums[c] += pixels[left + c] + pixels[right + c];
				}
			return sums.Select(sum => sum / (2 * strip * rows)).ToArray();
		}

		double[] BrightLevels(byte[] pixels)
		{
			var histograms = new int[3, 256];
			for (int y = 0; y < height; y++)
				for (int i = y * stride, end = i + width * bytesPerPixel; i < end; i += bytesPerPixel)
					for (int c = 0; c < 3; c++)
						histograms[c, pixels[i + c]]++;

			// 1% of the pixels: 3072 at 640 × 480. Each channel's level is the highest one with
			// more than that many pixels at or above it. The search stops at 0.
			int brightCount = width * height / 100;
			var levels = new double[3];
			for (int c = 0; c < 3; c++)
			{
				int level = 255;
				for (int count = histograms[c, level]; count <= brightCount && level > 0; count += histograms[c, level])
					level--;
				levels[c] = level;
			}
			return levels;
		}

		static double[] Uniform(double value)
		{
			return new[] { value, value, value };
		}

		#endregion
	}
}
