using System.Drawing.Imaging;
using System.Linq;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Processing
{
	/// <summary>
	/// Gives the format captured images are saved in, as chosen in the settings (JPEG if the setting names no known format).
	/// </summary>
	[ServiceMeta(RegisterSelf = true)]
	public class DestinationFormatProvider : IService
	{
		public ImageFormatConverter.ImageFormatInfo Get()
		{
			var infos = ImageFormatConverter.Infos;
			// Match is case-sensitive and includes the dot, so the setting must hold ".png" and
			// not "PNG". Anything else falls back to JPEG.
			return infos.FirstOrDefault(x => x.Match(Settings.Default.ImageFormat)) ??
			       infos.First(x => x.ImageFormat.Guid == ImageFormat.Jpeg.Guid);
		}
	}
}
