using System.Drawing;
using System.Drawing.Imaging;

namespace Mars.quariVia.Core.Processing
{
	/// <summary>
	/// Chooses the encoder and its parameters an image is saved with.
	/// </summary>
	internal interface IImageCompressionStrategy
	{
		/// <summary>
		/// Must run before Encoder and EncoderParams are read, because the adaptive strategy
		/// chooses them here.
		/// </summary>
		void Execute(Image image);

		ImageCodecInfo Encoder { get; }

		EncoderParameters EncoderParams { get; }
	}
}
