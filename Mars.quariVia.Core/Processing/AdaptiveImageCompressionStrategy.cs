using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Mars.quariVia.Core.Processing
{
	/// <summary>
	/// Saves JPEG images with the lowest compression, from the given one up to the maximum, that keeps the file within the size limit.
	/// </summary>
	internal class AdaptiveImageCompressionStrategy : IImageCompressionStrategy
	{
		private readonly int maxCompression;
		private readonly int compression;
		private readonly int sizeLimitBytes;
		private ConstImageCompressionStrategy chosen;

		public AdaptiveImageCompressionStrategy(int maxCompression, int compression, int sizeLimitBytes)
		{
			this.maxCompression = maxCompression;
			this.compression = compression;
			this.sizeLimitBytes = sizeLimitBytes;
		}

		/// <exception cref="ArgumentOutOfRangeException">The image exceeds the size limit even at the maximum compression.</exception>
		public void Execute(Image image)
		{
			// Try the requested compression first, so an image that already fits is encoded only
			// once.
			chosen = new ConstImageCompressionStrategy(compression);
			if (Fits(image, chosen))
				return;
			chosen = new ConstImageCompressionStrategy(maxCompression);
			if (!Fits(image, chosen))
				throw new ArgumentOutOfRangeException("sizeLimitBytes", sizeLimitBytes,
					string.Format("The image exceeds the size limit even at {0}% compression.", maxCompression));

			// The image does not fit at "low" and fits at "high": bisect between them.
			int low = compression;
			int high = maxCompression;
			// Invariant: "low" does not fit, "high" fits, and chosen holds high's strategy. The
			// loop stops when they are adjacent, so chosen is the lowest compression that fits.
			// With 20 and 90, it tests 55, then 37 or 72, and so on.
			while (high - low > 1)
			{
				int middle = (low + high) / 2;
				var candidate = new ConstImageCompressionStrategy(middle);
				if (Fits(image, candidate))
				{
					high = middle;
					chosen = candidate;
				}
				else
				{
					low = middle;
				}
			}
		}

		/// <summary>
		/// Each test encodes the whole image in memory.
		/// </summary>
		private bool Fits(Image image, IImageCompressionStrategy strategy)
		{
			using (var stream = new MemoryStream())
			{
				image.Save(stream, strategy.Encoder, strategy.EncoderParams);
				return stream.Length <= sizeLimitBytes;
			}
		}

		public ImageCodecInfo Encoder
		{
			get { return chosen.Encoder; }
		}

		public EncoderParameters EncoderParams
		{
			get { return chosen.EncoderParams; }
		}
	}
}
