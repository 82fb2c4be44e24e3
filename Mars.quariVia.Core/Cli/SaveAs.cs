using System.IO;
using Mars.Common.Logging;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Cli
{
	public class SaveAs
	{
		public static bool GetPath(
			ICommandLineService<CommandLineParameters> commandLine,
			out string filePath)
		{
			filePath = commandLine.Parameters.SaveAs;
			if (!Settings.Default.OverwriteExistingImage && File.Exists(filePath))
			{
				Log.ErrorFormat("Can not save processed image. File already exists: {0}", filePath);
				return false;
			}
			return true;
		}
	}
}
