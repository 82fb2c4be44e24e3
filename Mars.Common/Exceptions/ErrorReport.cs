/*
 * Builds the text of an error report once, in the constructor. The text has a header line with the
 * product, version and serial number, a line with the local date, and a line with the OS and CLR
 * versions. After these come the exception's full text, the contents of each given configuration
 * file and, if a log file is set, the log. Save writes that fixed text to a file in the data
 * folder whose name comes from the current time, and returns the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mars.Common.Logging;

namespace Mars.Common.Exceptions
{
    /// <summary>
    /// A report of an error: the product, the system, the error, the configuration files and the log.
    /// </summary>
    public class ErrorReport
    {
        /// <summary>
        /// Fixed at construction, so files that change afterwards do not change the report.
        /// </summary>
        private readonly string text;

        public ErrorReport(Exception error, IEnumerable<string> configFiles)
        {
            var report = new StringBuilder();
            report.AppendFormat("{0} {1} {2}", AppInfo.ProductName, AppInfo.Version, AppInfo.SerialNumber).AppendLine();
            report.AppendFormat("Date: {0:u}", DateTime.Now).AppendLine();
            report.AppendFormat("OS: {0}, CLR {1}", Environment.OSVersion, Environment.Version).AppendLine();
            // A null error only leaves out the exception section; the header and files are still
            // written.
            if (error != null)
            {
                report.AppendLine().AppendLine(error.ToString());
            }
            // configFiles must not be null, because foreach over null throws; an empty sequence
            // only adds no file sections.
            foreach (string file in configFiles)
            {
                AppendFile(report, file);
            }
            // The log is appended only after Log.Init has set a file name; before that, the log
            // section is left out.
            if (Log.FileName != null)
            {
                AppendFile(report, Log.FileName);
            }
            text = report.ToString();
        }

        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Writes the report to a new file in the data folder and returns its name.
        /// </summary>
        public string Save()
        {
            // The name holds the local time down to the second, in the data folder.
            string fileName = Path.Combine(AppInfo.DataDir, string.Format("ErrorReport-{0:yyyyMMdd-HHmmss}.txt", DateTime.Now));
            File.WriteAllText(fileName, text);
            return fileName;
        }

        private static void AppendFile(StringBuilder report, string file)
        {
            report.AppendLine().AppendFormat("----- {0} -----", file).AppendLine();
            try
            {
                // FileShare.ReadWrite lets the report read files that another writer still holds
                // open, such as the log while it is being appended to.
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(stream))
                {
                    report.AppendLine(reader.ReadToEnd());
                }
            }
            catch (IOException e)
            {
                report.AppendLine(e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                report.AppendLine(e.Message);
            }
        }
    }
}
