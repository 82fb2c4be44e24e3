/*
 * Routes errors that nothing else catches into one path. Start stores the configuration file names
 * and subscribes to both WinForms thread exceptions and AppDomain unhandled exceptions. Each error
 * is logged, turned into a saved ErrorReport and shown to the user, on standard error in CLI mode
 * or in a message box otherwise. Stop removes both subscriptions; calling Start twice without Stop
 * adds them twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mars.Common.Logging;

namespace Mars.Common.Exceptions
{
    /// <summary>
    /// Catches the errors that nothing else handles: logs them, saves an error report and tells the user where it is.
    /// </summary>
    public static class UnhandledExceptionsHandler
    {
        private static string[] configFiles = new string[0];

        public static void Start(IEnumerable<string> files)
        {
            // Copies the names into an array, so later changes to the caller's sequence do not
            // reach the reports.
            configFiles = files.ToArray();
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        public static void Stop()
        {
            Application.ThreadException -= OnThreadException;
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Handle(e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case null is passed on, and the
            // report and message omit the error text.
            Handle(e.ExceptionObject as Exception);
        }

        private static void Handle(Exception error)
        {
            Log.ErrorFormat("Unhandled exception: {0}", error);
            // The report is saved before the user is told, so the message can include the path of
            // the saved file.
            string fileName = new ErrorReport(error, configFiles).Save();
            string message = string.Format("{0} has met an unexpected error:{1}{2}{1}{1}The error report is saved in {3}",
                AppInfo.ProductName, Environment.NewLine, error != null ? error.Message : "", fileName);
            // In CLI mode no window is shown; the message goes to standard error instead.
            if (AppInfo.IsCli)
            {
                Console.Error.WriteLine(message);
            }
            else
            {
                MessageBox.Show(message, AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
