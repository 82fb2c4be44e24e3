/*
 * Runs the application in command-line mode: it initializes application info and logging, resolves
 * a clash with another running instance, starts the TWAIN and inter-instance messengers, checks
 * activation and only then passes the parsed parameters to a ConsoleApplication from the factory.
 * The lazy messenger is first touched by the instance check, before it is started. Whatever is
 * started inside Run is stopped in the finally block, including after the demo-mode exit or a
 * logged exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Mars.Common;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Messaging.Twain;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Cli
{
	public class ConsoleBootstrapper : IBootstrapper
	{
		private readonly ICommandLineService<CommandLineParameters> cmdLine;
		private readonly ApplicationInformation appInfo;
		private readonly Lazy<IQuariviaMessenger> messenger;
		private readonly Func<ConsoleApplication> applicationFactory;

		public ConsoleBootstrapper(
			ICommandLineService<CommandLineParameters> cmdLine,
			Lazy<IQuariviaMessenger> messenger,
			ApplicationInformation appInfo,
			Func<ConsoleApplication> applicationFactory
			)
		{
			this.cmdLine = cmdLine;
			this.messenger = messenger;
			this.appInfo = appInfo;
			this.applicationFactory = applicationFactory;
		}

		public void Run()
		{
			appInfo.Initialize();

			StartLog();

			// A CLI instance makes this one exit. A GUI instance is asked to shut down, and this
			// one continues only if that instance goes away. These exits happen before anything is
			// started, so nothing needs stopping.
			if (IsAlreadyRunning())
			{
				string message;
				if (IsMasterCli())
				{
					message = string.Format("{0} CLI is already running. Exiting.", AppInfo.ProductName);
					Log.Error(message);
					Console.WriteLine(message);
					return;
				}
				message = string.Format("{0} GUI is already running. Closing running instance...", AppInfo.ProductName);
				Log.WarnFormat(message);
				Console.WriteLine(message);
				int shutdownTimeoutSecs = 5;
				if (!ShutdownMaster(shutdownTimeoutSecs))
				{
					message = string.Format("Can not close {0} GUI instance. Exiting.", AppInfo.ProductName);
					Log.ErrorFormat(message);
					Console.WriteLine(message);
					return;
				}
				message = string.Format("{0} GUI was successfully closed.", AppInfo.ProductName);
				Log.InfoFormat(message);
				Console.WriteLine(message);
			}

			SetCurrentDirectory();

			UnhandledExceptionsHandler.Start(appInfo.ConfigFiles);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			TwainMessenger.Instance.Start();
			messenger.Value.Start();

			// Exceptions from here on are logged as fatal and not rethrown, so Run returns
			// normally either way.
			try
			{
				SetLanguage();

				bool success = CheckProtection();

				// Logged before success is checked, so the registration status is printed even
				// when the CLI then refuses to run.
				LogRegistrationInfo();
				if (!success)
				{
					Log.Error("CLI is unavailable in demo mode. Exiting.");
					Console.Out.WriteLine("Sorry, command line interface is unavailable in demo mode.");
					return;
				}

				LogEnvironmentInfo();

				InitCmdLineProfile();

				ConsoleApplication application = applicationFactory();
				application.Run(cmdLine.Parameters);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("FATAL ERROR: {0}", ex);
			}
			finally
			{
				messenger.Value.Stop();
				TwainMessenger.Instance.NotifyTwainClose();
				TwainMessenger.Instance.Stop();
				UnhandledExceptionsHandler.Stop();
			}
		}

		/// <summary>
		/// Sends a command line with Shutdown set to the other instance, then polls
		/// IsAlreadyRunning until no other instance is reported or timeoutSecs pass. Once the other
		/// instance is gone it waits a further 500 ms before returning true.
		/// </summary>
		private bool ShutdownMaster(int timeoutSecs)
		{
			var shutDownCommand = new CommandLineParameters {Shutdown = true};
			messenger.Value.SendCommandLine(shutDownCommand);
			var timeout = DateTime.Now + TimeSpan.FromSeconds(timeoutSecs);
			while (DateTime.Now < timeout)
			{
				if (!IsAlreadyRunning())
				{
					Thread.Sleep(500);
					return true;
				}
			}
			return false;
		}

		private static void StartLog()
		{
			Log.Init();
			string entryAssemblyVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
			Log.InfoFormat("Started");
			Log.InfoFormat("Product: {0} CLI v{1}, exe version {2}", AppInfo.ProductName, AppInfo.Version,
				entryAssemblyVersion);
		}

		private static void LogRegistrationInfo()
		{
			string msg = ProtectionStatus.DemoMode
				? "Application copy is unregistered."
				: "Application copy is activated.";
			Log.Info(msg);
			Console.WriteLine(msg);
		}

		private static void LogEnvironmentInfo()
		{
			string arch = Environment.Is64BitOperatingSystem ? "x64" : "x32";
			Log.InfoFormat("OS: {0} - {1}", Environment.OSVersion, arch);
			Log.InfoFormat("Locale: {0} ({1})", System.Globalization.CultureInfo.InstalledUICulture.EnglishName,
				System.Globalization.CultureInfo.InstalledUICulture);
		}

		/// <summary>
		/// Chooses the UI language in this order: the saved Language setting, then a non-blank
		/// Language value under the application's registry key, then "en". A missing registry key
		/// is handled like a missing value.
		/// </summary>
		private static void SetLanguage()
		{
			Languages.LoadList();

			string ids = String.Join(", ", Languages.GetList().Select(c => c.ToString()));
			Log.InfoFormat("Localizations found: {0}", ids);

			string languageId = Settings.Default.Language;
			if (String.IsNullOrEmpty(languageId))
			{
				using (RegistryKey key = AppInfo.OpenAppRegKey())
				{
					string registryLanguage = key != null ? key.GetValue("Language") as string : null;
					languageId = !string.IsNullOrWhiteSpace(registryLanguage) ? registryLanguage : "en";
				}
			}

			Languages.SelectedId = languageId;
		}

		/// <summary>
		/// DemoMode is set to true before verification, so it stays true unless
		/// ActivationCheck.Verify changes it. The serial number is "DEMO " plus the checked serial
		/// in demo mode, or the bare serial otherwise. The return value is Verify's result, not
		/// DemoMode.
		/// </summary>
		private bool CheckProtection()
		{
			ProtectionStatus.AppCode = appInfo.ProtectionCode;
			ProtectionStatus.DemoMode = true;
			bool success = ActivationCheck.Verify(cmdLine.CommandLine);
			AppInfo.SerialNumber = ProtectionStatus.DemoMode ? "DEMO " : "";
			AppInfo.SerialNumber += ActivationCheck.SerialNumber;
			return success;
		}

		private static void SetCurrentDirectory()
		{
			Directory.SetCurrentDirectory(Application.StartupPath);
		}

		/// <summary>
		/// A profile given on the command line wins; the saved profile fills in only when the
		/// command line has none.
		/// </summary>
		private void InitCmdLineProfile()
		{
			if (!Settings.Default.Profile.IsNullOrEmpty() && cmdLine.Parameters.Profile.IsNullOrEmpty())
			{
				cmdLine.Parameters.Profile = Settings.Default.Profile;
			}
		}

		private bool IsAlreadyRunning()
		{
			return messenger.Value.IsSecondaryInstance();
		}

		private bool IsMasterCli()
		{
			return messenger.Value.RequestIsCli();
		}
	}
}
