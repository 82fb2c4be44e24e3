using System;
using System.Collections.Generic;
using System.Linq;
using Mars.Common;
using Mars.Common.CommandLineParsing;
using Mars.Common.Logging;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.CommandLine
{
	internal class CommandLineService<TParameters> : ICommandLineService<TParameters>
		where TParameters : new()
	{
		private readonly IMessagingService messagingService;

		public TParameters Parameters { get; private set; }

		public string CommandLine { get; private set; }

		internal CommandLineService(string[] args, IMessagingService messagingService)
		{
			this.messagingService = messagingService;
			Initialize(args);
		}

		private void Initialize(string[] args)
		{
			var cmdLine = ReadCommandLineFromRegistry();
			MergeUserArgs(cmdLine, args);
			Parameters = new TParameters();
			ParseArguments(cmdLine);
			CommandLine = string.Join(" ", args);
		}

		private void ParseArguments(CommandLineDictionary cmdLine)
		{
			try
			{
				CommandLineParser.ParseArguments(Parameters, cmdLine);
			}
			catch (ArgumentException ex)
			{
				Log.WarnFormat("Invalid command line: {0}", ex);
				messagingService.Warn(Resources.InvalidCommandLine);
			}
		}

		private void MergeUserArgs(CommandLineDictionary cmdLine, IEnumerable<string> args)
		{
			CommandLineDictionary userDict = new CommandLineDictionary();
			try
			{
				userDict = CommandLineDictionary.FromArguments(args);
			}
			catch (ArgumentException ex)
			{
				Log.WarnFormat("Invalid command line: {0}", ex);
				messagingService.Warn(Resources.InvalidCommandLine);
			}
			foreach (var pair in userDict)
			{
				cmdLine[pair.Key] = pair.Value;
			}
		}

		private CommandLineDictionary ReadCommandLineFromRegistry()
		{
			string[] options = new string[] {};
			using (Microsoft.Win32.RegistryKey key = AppInfo.OpenAppRegKey())
			{
				if (key != null)
				{
					options = key.GetValue("CommandLine") as string[] ?? options;
				}
			}
			CommandLineDictionary cmdLine = new CommandLineDictionary();
			try
			{
				cmdLine = CommandLineDictionary.FromArguments(options);
			}
			catch (ArgumentException ex)
			{
				Log.WarnFormat("Invalid command line in registry: {0}", ex);
				messagingService.Warn(Resources.InvalidCommandLineInRegistry);
			}
			var pairs = cmdLine.Select(
				param => new KeyValuePair<string, string>(param.Key, param.Value.Trim(new[] {'"'})))
				.ToList();
			pairs.ForEach(param => cmdLine[param.Key] = param.Value);
			return cmdLine;
		}
	}
}
