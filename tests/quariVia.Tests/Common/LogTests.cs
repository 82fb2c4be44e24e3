/*
 * Checks that Log.Init, run after AppInfo.Init, creates its log file in the application data
 * folder and that a formatted warning is written to it.
 */
using System.IO;
using Mars.Common;
using Mars.Common.Logging;
using Xunit;

namespace quariVia.Tests.Common
{
    public class LogTests
    {
        [Fact]
        public void InitWritesMessagesToTheLogFileInTheDataFolder()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            Log.Init();
            Log.WarnFormat("camera {0} lost", "A810");

            Assert.Equal(AppInfo.DataDir, Path.GetDirectoryName(Log.FileName));
            // The line holds the level WARN, two spaces, and then the formatted message.
            Assert.Contains("WARN  camera A810 lost", File.ReadAllText(Log.FileName));
        }
    }
}
