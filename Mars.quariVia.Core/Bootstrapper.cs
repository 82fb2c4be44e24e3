/*
 * Starts the desktop application, or hands the command line to an instance that is already
 * running. If another instance exists, Run sends it the parameters with Activate set and returns
 * before any logging or messenger start. Otherwise it sets the working directory, installs
 * exception handling and WinForms styles, and starts logging and both messengers. It then selects
 * the language, runs the activation check, wires the presenter to the main form and runs the
 * message loop. The finally block stops the messengers and exception handling whether the loop
 * ends normally, the protection check fails or an exception is logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Messaging.Twain;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.UI;
using Microsoft.Win32;
using Language = Mars.Common.Tools.Languages.Language;

namespace Mars.quariVia.Core
{
    public class Bootstrapper : IBootstrapper
    {
        private readonly ICommandLineService<CommandLineParameters> cmdLine;
        private readonly ApplicationInformation appInfo;
        /// <summary>
        /// Lazy fields: the presenter and main form are built only after the protection check has
        /// passed.
        /// </summary>
        private readonly Lazy<IMainFormPresenter> presenter;
        private readonly Lazy<IMainForm> mainForm;
        private readonly Lazy<IQuariviaMessenger> messenger;
        private readonly Func<ActivationLib.ActivationParams> createActivationParams;

        public Bootstrapper(
            ICommandLineService<CommandLineParameters> cmdLine,
            Lazy<IQuariviaMessenger> messenger,
            ApplicationInformation appInfo,
            Func<ActivationLib.ActivationParams> createActivationParams,
            Lazy<IMainFormPresenter> presenter,
            Lazy<IMainForm> mainForm)
        {
            this.cmdLine = cmdLine;
            this.messenger = messenger;
            this.appInfo = appInfo;
            this.createActivationParams = createActivationParams;
            this.presenter = presenter;
            this.mainForm = mainForm;
        }

        public void Run()
        {
            appInfo.Initialize();

            // The secondary-instance path sends its parameters and exits before
            // SetCurrentDirectory, logging or the messengers are started.
            if (IsAlreadyRunning())
            {
                SendCommandsToRunningInstance(true);
                return;
            }

            // Makes the executable's startup folder the working directory, so relative paths
            // resolve next to the executable.
            SetCurrentDirectory();
            UnhandledExceptionsHandler.Start(appInfo.ConfigFiles);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            StartLog();

            TwainMessenger.Instance.Start();
            messenger.Value.Start();

            try
            {
                SetLanguage();

                // A failed check returns before the main form is created; the finally block still
                // stops the services started above.
                if (!CheckProtection())
                {
                    return;
                }

                presenter.Value.SetMainForm(mainForm.Value);
                
                InitCmdLineProfile();
                // Uses the same send path as a secondary instance, but with Activate false and
                // after InitCmdLineProfile has filled in the profile.
                SendCommandsToRunningInstance(false);
                
                Application.Run((Form)mainForm.Value);
            }
            catch (Exception e)
            {
                // Any exception from startup or the message loop is logged here and not rethrown.
                Log.ErrorFormat("FATAL ERROR: {0}", e.ToString());
            }
            finally
            {
                messenger.Value.Stop();

                // The close notification is sent before the TWAIN messenger is stopped.
                TwainMessenger.Instance.NotifyTwainClose();
                TwainMessenger.Instance.Stop();

                UnhandledExceptionsHandler.Stop();
            }
        }

        private void StartLog()
        {
            Log.Init();

            Log.InfoFormat("Started");
            Log.InfoFormat("Product: {0} v{1}, exe version {2}", AppInfo.ProductName, AppInfo.Version, System.Reflection.Assembly.GetEntryAssembly().GetName().Version);

            string arch = Environment.Is64BitOperatingSystem ? "x64" : "x32";
            Log.InfoFormat("OS: {0} - {1}", Environment.OSVersion, arch);

            Log.InfoFormat("Locale: {0} ({1})", AppInfo.SystemUICulture.EnglishName, AppInfo.SystemUICulture);
        }

        private static void SetLanguage()
        {
            Languages.LoadList();
            var langList = string.Join(", ", Languages.GetList().Select(c => c.ToString()));
            Log.InfoFormat("Localizations found: {0}", langList);
            
            // Language precedence is the saved setting, then the registry value "Language", then
            // "en". A missing registry key counts as no value, and a whitespace-only registry
            // value also falls through to "en".
            string id = Mars.quariVia.Core.Properties.Settings.Default.Language;
            if (String.IsNullOrEmpty(id))
            {
                using (RegistryKey key = AppInfo.OpenAppRegKey())
                {
                    var registryLanguage = key != null ? key.GetValue("Language") as string : null;
                    id = !String.IsNullOrWhiteSpace(registryLanguage) ? registryLanguage : "en";
                }
            }

            Languages.SelectedId = id;
        }

        private bool CheckProtection()
        {
            ProtectionStatus.AppCode = appInfo.ProtectionCode;
            // Demo mode starts on and remains on unless ActivationCheck.Handle changes it.
            ProtectionStatus.DemoMode = true;

            var activationParams = createActivationParams();

            var isProtected = ActivationCheck.Handle(cmdLine.CommandLine, activationParams);

            // For example, with serial "ABC" the result is "DEMO ABC" in demo mode, or just "ABC"
            // otherwise.
            AppInfo.SerialNumber = ProtectionStatus.DemoMode ? "DEMO " : "";
            AppInfo.SerialNumber += ActivationCheck.SerialNumber;

            return isProtected;
        }

        private static void SetCurrentDirectory()
        {
            Directory.SetCurrentDirectory(Application.StartupPath);
        }

        private void InitCmdLineProfile()
        {
            // The saved profile is used only when the command line gave none, so an explicit
            // command-line profile always wins.
            if (!Settings.Default.Profile.IsNullOrEmpty() && cmdLine.Parameters.Profile.IsNullOrEmpty())
            {
                cmdLine.Parameters.Profile = Settings.Default.Profile;
            }
        }

        private bool IsAlreadyRunning()
        {
            return messenger.Value.IsSecondaryInstance();
        }

        private void SendCommandsToRunningInstance(bool activate)
        {
            cmdLine.Parameters.Activate = activate;
            messenger.Value.SendCommandLine(cmdLine.Parameters);
        }
    }
}
