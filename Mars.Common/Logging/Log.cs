/*
 * Writes timestamped log lines with the thread id and level to a text file in the data folder.
 * Before Init sets the file name, lines go to Trace instead. If appending fails with an
 * IOException, the line also goes to Trace. One lock guards both the file name and the file
 * appends, so lines from different threads are written whole and one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Mars.Common.Logging
{
    /// <summary>
    /// The application's log: a text file in the user's data folder. Until <see cref="Init"/> is called, messages go to the trace.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Serialises appends from all threads and the setting of FileName.
        /// </summary>
        private static readonly object sync = new object();

        public static string FileName { get; private set; }

        public static void Init()
        {
            lock (sync)
            {
                // The CLI and the windowed app write to separate files, named after the product
                // with ".cli.log" or ".log" appended.
                FileName = Path.Combine(AppInfo.DataDir, AppInfo.ProductName + (AppInfo.IsCli ? ".cli.log" : ".log"));
            }
            InfoFormat("{0} {1} started", AppInfo.ProductName, AppInfo.Version);
        }

        #region Levels

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            // The arguments are formatted through string.Format, so a format string that does not
            // match them throws FormatException before anything is written.
            Write("DEBUG", string.Format(format, args));
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Write("INFO", string.Format(format, args));
        }

        public static void Warn(string message)
        {
            Write("WARN", message);
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Write("WARN", string.Format(format, args));
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Write("ERROR", string.Format(format, args));
        }

        #endregion

        private static void Write(string level, string message)
        {
            // The line is built outside the lock. The level is left-aligned in 5 characters, so
            // "INFO" becomes "INFO " and the messages line up with "DEBUG" and "ERROR".
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-5} {3}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, message);
            lock (sync)
            {
                if (FileName == null)
                {
                    Trace.WriteLine(line);
                    return;
                }
                try
                {
                    // The file is opened and closed for each line and appended to, so the log
                    // grows across runs.
                    File.AppendAllText(FileName, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // The line is not retried; it only reaches the trace.
                    Trace.WriteLine(line);
                }
            }
        }
    }
}
