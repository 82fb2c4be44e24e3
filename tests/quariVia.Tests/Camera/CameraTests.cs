/*
 * Drives the application controller against the simulated USB camera and checks listing, live
 * view, capture, parameters, events and reconnection. The constructor resets the global app info
 * and both settings stores, plugs the simulated camera if needed, builds the container from the
 * core and Ps modules plus a recording error handler, then resolves and initializes the
 * controller. Dispose stops it and releases the container. Every test first calls Connect, which
 * subscribes to the first preview frame before connecting, and then waits on asynchronous effects
 * with Until. Until polls while pumping Windows Forms messages. The static SimulatedCamera and
 * settings objects are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using Autofac;
using LibUsbDotNet.Simulation;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Ps;
using Mars.quariVia.Ps.Camera;
using Xunit;
using PsSettings = Mars.quariVia.Ps.Properties.Settings;

namespace quariVia.Tests.Camera
{
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// Bounds each observable wait, so a missing event fails the test instead of hanging it;
        /// Until's 150 polls of 100 ms give about the same 15 seconds.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);
        private readonly IContainer container;
        /// <summary>
        /// Registered as the container's ICameraErrorHanlder so a test can read every error the
        /// controller reports.
        /// </summary>
        private readonly ErrorHandler errors = new ErrorHandler();
        private readonly ApplicationController controller;

        public CameraTests()
        {
            // Settings are reset for each test so values saved by an earlier test, such as a zoom
            // of 20, cannot satisfy this test's polls in advance.
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            Mars.quariVia.Core.Properties.Settings.Default.Reset();
            PsSettings.Default.Reset();
            // An earlier test may leave the camera plugged, and it is plugged again only when it
            // is not.
            if (!SimulatedCamera.IsPlugged)
                SimulatedCamera.Plug();

            var appInfo = new ApplicationInformation("quariViaTest", DeviceType.Ps, ProductType.Capture, false, 39, new ModuleAppSettings[0]);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(new string[0]));
            builder.RegisterModule(new QuariviaModule<CameraList, ApplicationController>(appInfo));
            // Registered after the modules, so under Autofac's last-registration-wins rule this
            // instance is the handler the controller receives.
            builder.RegisterInstance(errors).As<ICameraErrorHanlder>();
            container = builder.Build();

            controller = container.Resolve<ApplicationController>();
            controller.Initialize();
        }

        public void Dispose()
        {
            // The controller is stopped before the container that owns its services is disposed.
            controller.Stop();
            container.Dispose();
        }

        [Fact]
        public void TheSimulatedCameraIsListedAndShowsItsLiveView()
        {
            var cameras = container.Resolve<ICameraList>().Get();
            // Single also asserts that exactly one camera is listed, and the cast to CameraInfo
            // exposes its camera type.
            Assert.Equal(CameraType.A1400, ((CameraInfo)cameras.Single()).CameraType);
            // Opening and disposing a PsCamera from the listed info shows that the info is usable
            // by itself and leaves the device free for the controller.
            new PsCamera((CameraInfo)cameras.Single()).Dispose();

            Bitmap frame = Connect();
            // The preview is 640×480, while the capture test below expects a 1600×1200 shot, so
            // the two sizes tell the two paths apart.
            Assert.Equal(new Size(640, 480), frame.Size);
        }

        [Fact]
        public void CaptureHandsTheShotToTheDestinationAndDeletesItFromTheCamera()
        {
            Connect();
            // File count before the capture; an equal count afterwards shows that the transferred
            // shot was removed from the camera.
            int files = SimulatedCamera.FileNames.Length;
            var destination = new Destination();
            var results = new List<CaptureResult>();
            // Subscribed before CaptureImage so that a completion raised right away still reaches
            // the list.
            controller.CaptureCompleted.Subscribe(results.Add);

            // The test expects CaptureImage to return false here; the actual outcome arrives later
            // through CaptureCompleted.
            Assert.False(controller.CaptureImage(destination));
            Until(() => results.Count == 1);

            Assert.Equal(CaptureResult.Success, results[0]);
            Assert.Equal(new Size(1600, 1200), destination.Size);
            Assert.Equal(files, SimulatedCamera.FileNames.Length);
        }

        [Fact]
        public void ParametersReachTheCameraAndComeBackIntoTheSettings()
        {
            Connect();
            var camera = controller.Camera;
            camera.SetParam(ParametersData.ParametersId.ISOSpeed_id, "ISO 200");
            camera.SetParam(ParametersData.ParametersId.WhiteBalance_id, "Cloudy");
            // The second ISO value is expected not to reach the settings: the poll below still
            // waits for ISO 200.
            camera.SetParam(ParametersData.ParametersId.ISOSpeed_id, "ISO 12800");
            controller.Zoom = 20;

            // Zoom must arrive both on the camera and back in the Ps settings before the test goes
            // on.
            Until(() => SimulatedCamera.Zoom == 20 && PsSettings.Default.CPZoom == 20);
            Until(() => PsSettings.Default.CPISOSpeed == "ISO 200" && PsSettings.Default.CPWhiteBalance == "Cloudy");
            Assert.Equal(200, SimulatedCamera.Property(149));
            Assert.Equal(2, SimulatedCamera.Property(271));
        }

        [Fact]
        public void BatteryShutterButtonAndUnpluggingAreReported()
        {
            Connect();
            Until(() => controller.BatteryLevel == ParametersData.BatteryLevel.High);

            // The task is created before the shutter is pressed so the request cannot be missed,
            // and Timeout makes Wait throw after 15 seconds.
            var requested = controller.ImageCaptureRequested.Take(1).Timeout(Wait).ToTask();
            SimulatedCamera.PressShutter();
            requested.Wait();

            // Only a false value, meaning disconnection, completes this task.
            var disconnected = controller.CameraConnected.Where(connected => !connected).Take(1).Timeout(Wait).ToTask();
            SimulatedCamera.Unplug();
            disconnected.Wait();
            // Unplugging is reported to the error handler as exactly one CameraError.None.
            Assert.Equal(CameraError.None, errors.Errors.Single());

            try
            {
                // While the camera is held, plugging it in must not list it; finally clears the
                // flag even if Plug throws, so later tests can use the camera.
                SimulatedCamera.IsHeld = true;
                SimulatedCamera.Plug();
            }
            finally
            {
                SimulatedCamera.IsHeld = false;
            }
            var cameras = container.Resolve<ICameraList>();
            Assert.Empty(cameras.Get());
            // Unplugging and replugging without the hold makes the camera listable again.
            SimulatedCamera.Unplug();
            SimulatedCamera.Plug();
            Assert.Single(cameras.Get());
        }

        [Fact]
        public void ReconnectingTheCameraLeavesTheAppliedProfileUnmodified()
        {
            // The Ps module settings are registered so that saving and applying the profile covers
            // the camera settings.
            CoreSettingsProvider.Init(new ModuleAppSettings[] { new PSModuleAppSettings() });
            Connect();
            // Waits until the camera's flash mode has reached the settings, so the saved profile
            // holds the camera's values.
            Until(() => PsSettings.Default.CPFlashMode != "");
            CoreSettingsProvider.SaveProfile("Camera", new[] { SettingsType.Roaming });
            CoreSettingsProvider.ApplyProfile("Camera");
            bool modified = false;
            EventHandler onModified = (s, e) => modified = true;
            // Attached only after ApplyProfile, so only a modification caused by reconnecting
            // counts; it is detached before the assertion.
            ModuleAppSettings.LatestProfileModified += onModified;

            // Stop followed by Connect is a full reconnect of the same simulated camera.
            controller.Stop();
            Connect();
            ModuleAppSettings.LatestProfileModified -= onModified;
            Assert.False(modified);
        }

        #region Helpers

        private Bitmap Connect()
        {
            // Subscribing before ConnectCamera catches the first frame; Result blocks until it
            // arrives or the 15-second timeout throws.
            var frame = controller.NextPreviewFrame.Take(1).Timeout(Wait).ToTask();
            controller.ConnectCamera(container.Resolve<ICameraList>().Get().Single());
            return frame.Result;
        }

        /// <summary>
        /// Up to 150 polls 100 ms apart, about 15 seconds; the final Assert rechecks, so a
        /// condition never met fails the test.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            // The UI thread's messages are pumped meanwhile, as the program's message loop does.
            for (int i = 0; i < 150 && !condition(); i++)
            {
                Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Capture destination that keeps only the size of the processed preview image.
        /// </summary>
        private class Destination : ICaptureDestination
        {
            public Size Size;

            public void Receive(ProcessorContext context)
            {
                Size = context.Preview.Size;
            }
        }

        /// <summary>
        /// Error handler that only records errors; NeedsReconnect is always false.
        /// </summary>
        private class ErrorHandler : ICameraErrorHanlder
        {
            public readonly List<CameraError> Errors = new List<CameraError>();

            public bool NeedsReconnect { get { return false; } }

            public string Message { get { return "no camera"; } }

            public void HandleError(CameraError error, Func<ParametersData.ManualExpositionSupportLevel> manualExpositionType)
            {
                Errors.Add(error);
            }
        }

        #endregion
    }
}
