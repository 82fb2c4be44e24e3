using System.Reactive.Concurrency;
using Mars.Common.Tools;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Cli
{
	public class ConsoleFileNameProvider : FileNameProvider
	{
		private readonly ICommandLineService<CommandLineParameters> commandLine;

		public ConsoleFileNameProvider(IScheduler uiScheduler,
		                               DestinationFormatProvider destinationFormatProvider,
		                               ICommandLineService<CommandLineParameters> commandLine)
			: base(uiScheduler, destinationFormatProvider)
		{
			this.commandLine = commandLine;
		}

		protected override bool GetFileNameCore(out string fullFileName)
		{
			if (commandLine.Parameters.SaveAs.IsNullOrEmpty())
			{
				return base.GetFileNameCore(out fullFileName);
			}
			return SaveAs.GetPath(commandLine, out fullFileName);
		}
	}
}
