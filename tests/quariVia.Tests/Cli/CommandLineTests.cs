/*
 * Runs the command-line entry points end to end. One test starts the built quariViaCli.exe as a
 * child process, through mono when the Mono runtime is detected, and checks its standard output
 * and that no shot file appears. The other builds a container from the core, Ps GUI and CLI
 * modules with given arguments and runs ConsoleApplication in process, once with /Twain and once
 * without. The constructor resets the global app info and settings, creates the temporary folder,
 * deletes any earlier shot and plugs the simulated camera if needed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Autofac;
using LibUsbDotNet.Simulation;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Cli;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Ps.Cli;
using Mars.quariVia.Ps.Gui;
using Xunit;
using CoreSettings = Mars.quariVia.Core.Properties.Settings;

namespace quariVia.Tests.Cli
{
    public class CommandLineTests
    {
        /// <summary>
        /// Deleted in the constructor, so File.Exists shows only what the current test wrote.
        /// </summary>
        private readonly string shot = Path.Combine(Path.GetTempPath(), "quariViaCommandLineTests", "portrait.jpg");

        public CommandLineTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, true, new string[0]);
            CoreSettings.Default.Reset();
            Mars.quariVia.Ps.Properties.Settings.Default.Reset();
            Directory.CreateDirectory(Path.GetDirectoryName(shot));
            File.Delete(shot);
            if (!SimulatedCamera.IsPlugged)
                SimulatedCamera.Plug();
        }

        [Fact]
        public void TheRefusingLicenceServerClosesTheCommandLine()
        {
            string cli = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quariViaCli.exe");
            // Mono.Runtime resolves only under Mono. In that case "mono" is started with the
            // quoted exe path first, e.g. mono "…/quariViaCli.exe" "/SaveAs=…/portrait.jpg".
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : cli, (mono ? "\"" + cli + "\" " : "") + "\"/SaveAs=" + shot + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            string output;
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // the child while the test waits for it.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }

            Assert.Contains("Application copy is unregistered.", output);
            Assert.Contains("Sorry, command line interface is unavailable in demo mode.", output);
            // The console output must contain both messages, and no shot may be saved.
            Assert.False(File.Exists(shot));
        }

        [Fact]
        public void TheConsoleApplicationSavesOneShotUnderTheSaveAsNameAndStopsTheCamera()
        {
            string twain = Path.Combine(AppInfo.TempDir, "twain");
            // Deleted first so that its existence afterwards proves this run wrote it.
            File.Delete(twain);
            // With /Twain the shot goes to the twain file in TempDir and not to the SaveAs path.
            using (IContainer container = Build("/Twain", "/SaveAs=" + shot))
            {
                var parameters = container.Resolve<ICommandLineService<Mars.quariVia.Core.Cli.CommandLineParameters>>().Parameters;
                container.Resolve<ConsoleApplication>().Run(parameters);
            }
            Assert.True(File.Exists(twain));
            Assert.False(File.Exists(shot));

            using (IContainer container = Build("/SaveAs=" + shot))
            {
                var parameters = container.Resolve<ICommandLineService<Mars.quariVia.Core.Cli.CommandLineParameters>>().Parameters;
                container.Resolve<ConsoleApplication>().Run(parameters);
                // Checked before the container is disposed: after Run, the controller must have
                // disconnected the camera.
                Assert.False(container.Resolve<Mars.quariVia.Ps.ApplicationController>().IsCameraConnected);
            }

            Assert.True(File.Exists(shot));
        }

        /// <summary>
        /// The arguments go to CoreModule, whose ICommandLineService then provides the parsed
        /// parameters that Run receives.
        /// </summary>
        private static IContainer Build(params string[] args)
        {
            var appInfo = new ApplicationInformation("quariViaTest", DeviceType.Ps, ProductType.Capture, true, 39, new ModuleAppSettings[0]);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(args));
            builder.RegisterModule(new PsGuiModule(appInfo));
            builder.RegisterModule(new CliModule());
            return builder.Build();
        }
    }
}
