using Autofac;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core
{
	/// <summary>
	/// Creates the connector to the image source: the camera, the one named by the source when it is given.
	/// </summary>
	public class CameraConnectorFactory
	{
		private readonly IComponentContext context;

		public CameraConnectorFactory(IComponentContext context)
		{
			this.context = context;
		}

		/// <summary>
		/// The connector to the camera. An automatic capture (the command line) shoots once the preview starts,
		/// which the caller does itself; the source is the ID of the camera to connect to.
		/// </summary>
		public IImageSourceConnector Create(bool autoCapture, string source)
		{
			// A non-empty source overwrites the CameraName setting, and this happens before the
			// connector is resolved.
			if (!string.IsNullOrEmpty(source))
			{
				Settings.Default.CameraName = source;
			}
			return context.Resolve<IImageSourceConnector>();
		}
	}
}
