using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Mars.quariVia.Core.Processing
{
	/// <summary>
	/// Saves JPEG images with a fixed compression (percent; quality = 100 - compression).
	/// </summary>
	internal class ConstImageCompressionStrategy : IImageCompressionStrategy
	{
		private readonly ImageCodecInfo encoder;
		private readonly EncoderParameters encoderParams;

		public ConstImageCompressionStrategy(int compression)
		{
			// First throws InvalidOperationException if no JPEG encoder is installed.
			encoder = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Jpeg.Guid);
			encoderParams = new EncoderParameters(1);
			// Quality is 100 - compression, so compression 20 gives quality 80. The Quality
			// parameter takes a long.
			encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)(100 - compression));
		}

		public void Execute(Image image)
		{
			// The compression does not depend on the image.
		}

		public ImageCodecInfo Encoder
		{
			get { return encoder; }
		}

		public EncoderParameters EncoderParams
		{
			get { return encoderParams; }
		}
	}
}
