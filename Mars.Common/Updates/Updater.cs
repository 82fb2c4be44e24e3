/*
 * Looks for a newer version of the program and tells the user about it. CheckUpdate reads
 * Settings.Default, asks IsTimeToCheck whether an automatic check is due, and reads the version
 * text with ReadNewestVersion. It compares that version with AppInfo.Version and reports through
 * Show. LastUpdateCheck is the state shared between calls: only a successful read updates and
 * saves it.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Mars.Common.Logging;
using Mars.Common.Properties;

namespace Mars.Common.Updates
{
    /// <summary>
    /// Looks for a newer version: the setting UpdateSource names a file or an address whose text is the newest version number.
    /// </summary>
    public static class Updater
    {
        /// <summary>
        /// Checks for a newer version and tells the user of one. With checkDate, checks only when the update period
        /// has passed since the last check, and says nothing when there is no newer version.
        /// </summary>
        public static void CheckUpdate(bool checkDate)
        {
            Settings settings = Settings.Default;
            // A manual check (checkDate false) always goes on. An automatic one with
            // UpdatePeriod.Never stops here, because IsTimeToCheck returns false for it.
            if (checkDate && !IsTimeToCheck(settings.UpdatePeriod, settings.LastUpdateCheck))
            {
                return;
            }
            if (string.IsNullOrEmpty(settings.UpdateSource))
            {
                Log.Info("Update check skipped: no update source is set");
                if (!checkDate)
                {
                    Show(Resources.Update_NoSource, MessageBoxIcon.Warning);
                }
                return;
            }

            Version newest;
            try
            {
                newest = ReadNewestVersion(settings.UpdateSource);
            }
            catch (Exception e)
            {
                // Only failures of reading or parsing are logged and reported; any other exception
                // propagates. new Version throws ArgumentException for "3" (one component) and
                // OverflowException when a component exceeds Int32.
                if (!(e is WebException || e is IOException || e is FormatException || e is ArgumentException || e is OverflowException))
                {
                    throw;
                }
                Log.WarnFormat("Update check failed: {0}", e.Message);
                if (!checkDate)
                {
                    Show(string.Format(Resources.Update_Error, e.Message), MessageBoxIcon.Warning);
                }
                return;
            }
            // The time is stamped only after a successful read, so a failed automatic check is
            // tried again at the next call instead of waiting a whole period.
            settings.LastUpdateCheck = DateTime.Now;
            settings.Save();

            Log.InfoFormat("Newest version: {0}", newest);
            // Versions compare component by component, so "2.10" is newer than "2.9".
            if (newest > new Version(AppInfo.Version))
            {
                Show(string.Format(Resources.Update_NewVersion, AppInfo.ProductName, newest, settings.UpdateSource), MessageBoxIcon.Information);
            }
            else if (!checkDate)
            {
                Show(string.Format(Resources.Update_NoNewVersion, AppInfo.ProductName, AppInfo.Version), MessageBoxIcon.Information);
            }
        }

        private static bool IsTimeToCheck(UpdatePeriod period, DateTime lastCheck)
        {
            // For example, with Daily and a last check on Monday at 10:00, checks are due from
            // Tuesday at 10:00.
            switch (period)
            {
                case UpdatePeriod.Daily:
                    return DateTime.Now >= lastCheck.AddDays(1);
                case UpdatePeriod.Weekly:
                    return DateTime.Now >= lastCheck.AddDays(7);
                case UpdatePeriod.Monthly:
                    // AddMonths clamps to the month's last day, so a check on 31 January is due
                    // again on 28 or 29 February.
                    return DateTime.Now >= lastCheck.AddMonths(1);
                default:
                    return false;
            }
        }

        private static Version ReadNewestVersion(string source)
        {
            string text;
            // A source naming an existing file is read from disk; anything else goes to WebClient
            // as an address.
            if (File.Exists(source))
                text = File.ReadAllText(source);
            else
                using (var client = new WebClient())
                    text = client.DownloadString(source);
            // Trim drops surrounding whitespace, so a file holding "1.2.3" and a line break still
            // parses.
            return new Version(text.Trim());
        }

        private static void Show(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, AppInfo.ProductName, MessageBoxButtons.OK, icon);
        }
    }
}
