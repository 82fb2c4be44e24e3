/*
 * Runs images through the core processing Worker to its capture destinations without a camera. The
 * constructor resets the core and background-correction settings, recreates a temporary folder and
 * builds the core container with a tool service that records post-processed files. Each test
 * writes a synthetic JPEG with Jpeg and passes it to Worker.ProcessCaptured, or hands an image
 * straight to a destination. TestController wraps the worker so that Initialize and
 * ApplyBackgroundProcessingSettings can be called with no camera.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using BackgroundCorrection;
using Mars.Common;
using Mars.quariVia.Core;
using Mars.quariVia.Core.CaptureDestinations;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.Services;
using Xunit;

namespace quariVia.Tests.Core
{
    public class CaptureTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "quariViaCaptureTests");
        private readonly IContainer container;
        /// <summary>
        /// Replaces the external tool service so that the test can see which files were passed to
        /// post-processing.
        /// </summary>
        private readonly PostProcessTools tools = new PostProcessTools();

        public CaptureTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            Settings.Default.Reset();
            BackgroundCorrection.Properties.Settings.Default.Reset();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(new string[0]));
            builder.RegisterInstance(tools).As<IExternalToolsService>();
            container = builder.Build();
        }

        public void Dispose()
        {
            container.Dispose();
        }

        [Fact]
        public void CaptureToFileSavesByTheNameSettingsWithTheDemoText()
        {
            Settings.Default.ImageFolder = folder;
            Settings.Default.ImagePrefix = "Shot";
            Settings.Default.ImageCounter = 7;
            Settings.Default.SeparateYear = true;
            Settings.Default.SeparateMonth = true;
            Settings.Default.ImageFormat = ".png";
            ProtectionStatus.DemoMode = true;
            // The worker is resolved with null as its IAuthorizationService.
            var worker = container.Resolve<Worker>(new TypedParameter(typeof(IAuthorizationService), null));
            // The controller is initialized around the worker before any image is processed.
            new TestController(worker).Initialize();

            Assert.Equal(CaptureResult.Success, worker.ProcessCaptured(Jpeg(Color.FromArgb(100, 100, 100)), container.Resolve<FileCaptureDestination>()));

            // With prefix Shot and counter 7 the name is Shot0007.png, in a two-digit year folder
            // and then a month folder.
            string expected = Path.Combine(folder, DateTime.Today.ToString("yy"), DateTime.Today.ToString("MM"), "Shot0007.png");
            Assert.Equal(new[] { expected }, tools.Files);
            // Each saved shot advances the counter, here from 7 to 8.
            Assert.Equal(8, Settings.Default.ImageCounter);
            using (var saved = new Bitmap(expected))
            {
                Assert.Equal(new Size(320, 240), saved.Size);
                // The gray 100 background and the DimGray rectangle have red values under 160, so
                // bright pixels can only come from added text; about 19,200 points are sampled.
                Assert.True(BrightPixels(saved) > 100, "no demo text");
            }
        }

        [Fact]
        public void CaptureToTwainWritesTheRawImageAndSignalsTheDataSource()
        {
            string raw = Path.Combine(AppInfo.TempDir, "twain");
            File.Delete(raw);
            // The named semaphore starts at 0 with a maximum of 1 and exists before Receive, so
            // the destination's signal is waited for with a one-second limit.
            using (var transfer = new Semaphore(0, 1, "quariVia4Transfer"))
            using (var image = new Bitmap(5, 3))
            {
                container.Resolve<TwainCaptureDestination>().Receive(new ProcessorContext { Preview = image });

                Assert.True(transfer.WaitOne(1000));
            }
            byte[] data = File.ReadAllBytes(raw);
            // The raw file starts with two Int32 values, the width 5 and the height 3.
            Assert.Equal(new[] { 5, 3 }, new[] { BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4) });
        }

        [Fact]
        public void BackgroundCorrectionBringsTheBackdropToThePresetOrTheAutomaticLevel()
        {
            var settings = BackgroundCorrection.Properties.Settings.Default;
            settings.Enabled = true;
            settings.Mode = BackgroundCorrectionMode.ByPreset;
            settings.Preset = "Light gray";
            ProtectionStatus.DemoMode = false;
            var worker = container.Resolve<Worker>(new TypedParameter(typeof(IAuthorizationService), null));
            var controller = new TestController(worker);
            controller.Initialize();
            var backdrop = new BackdropColour();

            worker.ProcessCaptured(Jpeg(Color.FromArgb(200, 180, 150)), backdrop);
            // With the Light gray preset, a backdrop of 200, 180, 150 must end with each channel
            // between 214 and 220.
            Assert.All(new[] { backdrop.Colour.R, backdrop.Colour.G, backdrop.Colour.B }, level => Assert.InRange(level, 214, 220));

            settings.Mode = BackgroundCorrectionMode.Auto;
            // The changed mode takes effect only after the settings are applied again; in Auto
            // mode each channel must end between 203 and 211.
            controller.ApplyBackgroundProcessingSettings();
            worker.ProcessCaptured(Jpeg(Color.FromArgb(200, 180, 150)), backdrop);
            Assert.All(new[] { backdrop.Colour.R, backdrop.Colour.G, backdrop.Colour.B }, level => Assert.InRange(level, 203, 211));
        }

        #region Helpers

        /// <summary>
        /// Writes a 320×240 JPEG filled with the backdrop colour, with a DimGray rectangle from x
        /// 120 to 200 and y 60 to 240.
        /// </summary>
        private string Jpeg(Color backdrop)
        {
            string file = Path.Combine(folder, "capture.jpg");
            using (var bitmap = new Bitmap(320, 240, PixelFormat.Format24bppRgb))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(backdrop);
                    graphics.FillRectangle(Brushes.DimGray, 120, 60, 80, 180);
                }
                bitmap.Save(file, ImageFormat.Jpeg);
            }
            return file;
        }

        private static int BrightPixels(Bitmap bitmap)
        {
            int count = 0;
            // Every second row and column is tested, 160×120 points for a 320×240 image.
            for (int y = 0; y < bitmap.Height; y += 2)
                for (int x = 0; x < bitmap.Width; x += 2)
                    if (bitmap.GetPixel(x, y).R > 160)
                        count++;
            return count;
        }

        private class BackdropColour : ICaptureDestination
        {
            public Color Colour;

            public void Receive(ProcessorContext context)
            {
                // Point (10, 10) lies outside the rectangle drawn by Jpeg, so it gives the
                // processed backdrop colour.
                Colour = context.Preview.GetPixel(10, 10);
            }
        }

        private class PostProcessTools : IExternalToolsService
        {
            public readonly List<string> Files = new List<string>();

            public IEnumerable<ExternalTool> Tools { get { return new ExternalTool[0]; } }

            public void SaveTools(IEnumerable<ExternalTool> tools) { }

            public void Execute(ExternalTool tool, string[] files) { }

            public void ExecutePostProcess(string[] files) { Files.AddRange(files); }
        }

        /// <summary>
        /// Controller with no camera: it only holds the worker, always reports no connection, and
        /// its CaptureImage returns true.
        /// </summary>
        private class TestController : ApplicationControllerBase
        {
            public TestController(Worker worker) { this.worker = worker; }

            public override void ConnectCamera(ICameraInfo cameraInfo) { }

            public override string CurrentCameraID { get { return null; } }

            public override bool IsCameraConnected { get { return false; } }

            public override void Stop() { }

            public override bool CaptureImage(ICaptureDestination destination) { return true; }

            public override void UpdateAeAf() { }

            public override void Pause() { }

            public override void Resume() { }
        }

        #endregion
    }
}
