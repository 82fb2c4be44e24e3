/*
 * Runs activation handling against parameters that point at localhost and checks the result twice:
 * once with no stored registration, and again after a serial number and activation code are
 * written under the current user's registry. Both times Handle is expected to return true, demo
 * mode stays on and the serial number stays empty; verifying an empty string fails. The registry
 * key is removed at the end.
 */
using ActivationLib;
using Mars.Common;
using Mars.quariVia.Core.Protection;
using Microsoft.Win32;
using Xunit;

namespace quariVia.Tests.Core
{
    public class ProtectionTests
    {
        [Fact]
        public void TheRefusingServerKeepsTheProgramInDemoModeAndTheCommandLineClosed()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            var parameters = new ActivationParams(new[] { "http://localhost/" }, "http://localhost/", "request", "key");

            Assert.True(ActivationCheck.Handle("", parameters));
            Assert.True(ProtectionStatus.DemoMode);
            Assert.False(ActivationCheck.Verify(""));

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Mars\quariViaTest"))
            {
                key.SetValue("SerialNumber", "QV-0001");
                key.SetValue("ActivationCode", "0123-4567");
            }
            Assert.True(ActivationCheck.Handle("", parameters));
            Assert.True(ProtectionStatus.DemoMode);
            Assert.Equal("", ActivationCheck.SerialNumber);
            Registry.CurrentUser.DeleteSubKey(@"Software\Mars\quariViaTest");
        }
    }
}
