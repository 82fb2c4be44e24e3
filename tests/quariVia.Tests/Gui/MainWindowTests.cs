/*
 * Drives the real main window against a simulated USB camera. The constructor resets the core and
 * Ps settings, points the image folder at a temp folder it deletes, plugs the camera if needed,
 * builds the container from the core and Ps GUI modules, runs activation handling, connects the
 * presenter to the form, shows the form and waits for camera frames. Tests press menu items
 * through the presenter's private MenuItemAdapter fields, count saved shots with Shots and wait
 * with Until, which pumps window messages meanwhile; Dispose closes the form and stops the
 * controller before disposing the container.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using LibUsbDotNet.Simulation;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Processors;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI;
using Mars.quariVia.Ps;
using Mars.quariVia.Ps.Gui;
using Mars.quariVia.Voice;
using Xunit;
using static quariVia.Tests.Forms;
using CoreSettings = Mars.quariVia.Core.Properties.Settings;
using VoiceSettings = Mars.quariVia.Voice.Properties.Settings;

namespace quariVia.Tests.Gui
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Image folder for every capture; Shots searches it and all its subfolders for .jpg files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "quariViaMainWindowTests");
        private readonly IContainer container;
        private readonly CoreMainFormPresenterBase presenter;
        private readonly Form form;

        public MainWindowTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            CoreSettings.Default.Reset();
            Mars.quariVia.Ps.Properties.Settings.Default.Reset();
            CoreSettings.Default.HideToTray = false;
            CoreSettings.Default.CloseOnCapture = false;
            CoreSettings.Default.ImageFolder = folder;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            // The simulated camera outlives each test, so it is plugged only when an earlier test
            // left it unplugged.
            if (!SimulatedCamera.IsPlugged)
                SimulatedCamera.Plug();

            var appInfo = new ApplicationInformation("quariViaTest", DeviceType.Ps, ProductType.Capture, false, 39, new ModuleAppSettings[0]);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(new string[0]));
            builder.RegisterModule(new PsGuiModule(appInfo));
            container = builder.Build();
            // Activation runs with the parameters the container supplies, before the presenter is
            // resolved; its result is not checked.
            ActivationCheck.Handle("", container.Resolve<Func<ActivationLib.ActivationParams>>()());

            presenter = (CoreMainFormPresenterBase)container.Resolve<IMainFormPresenter>();
            var mainForm = container.Resolve<IMainForm>();
            presenter.SetMainForm(mainForm);
            form = (Form)mainForm;
            form.Show();
            // A preview width above zero means frames are arriving from the camera.
            Until(() => Controller.IsCameraConnected && Controls<Control>(form).OfType<IPreviewContainer>().Single().PreviewFrameSize.Width > 0);
        }

        public void Dispose()
        {
            form.Close();
            Controller.Stop();
            container.Dispose();
        }

        [Fact]
        public void CaptureToFileFromTheMenuSavesTheCamerasShotWithTheDemoText()
        {
            Bitmap raw = null;
            // Keeps the image the controller reports as captured, to compare it with the saved
            // file.
            Controller.ImageCaptured.Subscribe(image => raw = image);
            Click("miCaptureToFile");

            Until(() => raw != null && Shots().Length == 1);
            // Reading the bytes into a MemoryStream keeps the Bitmap from holding the file open.
            using (var shot = new Bitmap(new MemoryStream(File.ReadAllBytes(Shots()[0]))))
            {
                Assert.Equal(new Size(1600, 1200), shot.Size);
                // Both values are mean per-channel differences: a band across the middle is
                // compared with the top-left corner, and the middle must differ by more than 10
                // levels more, which is where the demo text is expected.
                double middle = Difference(raw, shot, new Rectangle(200, 500, 1200, 200));
                double corner = Difference(raw, shot, new Rectangle(0, 0, 200, 200));
                Assert.True(middle > corner + 10, "no demo text: " + middle + " / " + corner);
            }
        }

        [Fact]
        public void CaptureToClipboardFromTheMenuPutsTheShotOnTheClipboard()
        {
            Clipboard.Clear();
            Click("miCaptureToClipboard");

            Until(() => Clipboard.ContainsImage());
        }

        [Fact]
        public void CameraSettingsFormSetsTheCamerasWhiteBalance()
        {
            Func<CameraSettingsForm> open = () =>
            {
                ((MenuItemAdapter)presenter.GetType().GetField("miCameraSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter)).GetToolStripItem().PerformClick();
                Until(() => Application.OpenForms.OfType<CameraSettingsForm>().Any());
                return Application.OpenForms.OfType<CameraSettingsForm>().Single();
            };
            var settings = open();
            Until(() => Field<ComboBox>(settings, "cbWhiteBalance").Items.Contains("Cloudy"));

            Field<ComboBox>(settings, "cbWhiteBalance").SelectedItem = "Cloudy";

            // Waits until the selection reaches the simulated camera.
            Until(() => SimulatedCamera.Property(271) == 2);

            // closed, the form no longer hears the camera's changes
            settings.Close();
            Assert.Null(Field<object>(settings, "camera"));
            // Two zoom changes made after closing must still reach the camera, each waited for in
            // turn.
            Controller.Zoom = 10;
            Until(() => SimulatedCamera.Zoom == 10);
            Controller.Zoom = 20;
            Until(() => SimulatedCamera.Zoom == 20);

            // without a camera, the form takes no input
            settings = open();
            SimulatedCamera.Unplug();
            Until(() => Field<object>(settings, "camera") == null);
            // No assertion follows: the test passes as long as changing the selection with the
            // camera gone does not throw.
            Field<ComboBox>(settings, "cbWhiteBalance").SelectedIndex = 0;
        }

        [Fact]
        public void RotateLeftTurnsThePreviewAndTheCapture()
        {
            MenuItem("Rotate &left").PerformClick();
            var preview = Controls<Control>(form).OfType<IPreviewContainer>().Single();
            // A left turn swaps the preview's 640 by 480 frame to 480 by 640; the saved shot turns
            // from 1600 by 1200 to 1200 by 1600 in the same way.
            Until(() => preview.PreviewFrameSize == new Size(480, 640));

            Click("miCaptureToFile");
            Until(() => Shots().Length == 1);
            using (var shot = new Bitmap(Shots()[0]))
                Assert.Equal(new Size(1200, 1600), shot.Size);
            MenuItem("Reset r&otation").PerformClick();
        }

        [Fact]
        public void TimeLapseCapturesAtItsInterval()
        {
            CoreSettings.Default.TlcInterval = 1;
            EventHandler onIdle = null;
            // Runs on each Idle while the time lapse form is open: the first pass presses Start
            // once, marked through the button's Tag, and once two shots exist the handler removes
            // itself, cancels and closes the form.
            onIdle = (s, e) =>
            {
                var tlc = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "TimeLapseCaptureForm" && f.Visible);
                if (tlc == null)
                    return;
                var start = Field<Button>(tlc, "btnStart");
                if (start.Tag == null)
                {
                    start.Tag = "pressed";
                    start.PerformClick();
                }
                else if (Shots().Length >= 2)
                {
                    Application.Idle -= onIdle;
                    Field<Button>(tlc, "btnCancel").PerformClick();
                    tlc.Close();
                }
            };
            Application.Idle += onIdle;

            ((MenuItemAdapter)presenter.GetType().GetField("miTimeLapse", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter)).GetToolStripItem().PerformClick();

            Assert.True(Shots().Length >= 2);
        }

        [Fact]
        public void SelfTimerCapturesOnceAfterItsCountdownAndClearsItsStatus()
        {
            var selfTimer = ((MenuItemAdapter)presenter.GetType().GetField("miSelfTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter)).GetToolStripItem();
            selfTimer.PerformClick();
            Application.DoEvents();
            Assert.Empty(Shots());
            Thread.Sleep(1000);
            // A second click comes one second into the countdown; the checks below still expect
            // exactly one shot, even 1.5 seconds after it appears, and an empty status label.
            selfTimer.PerformClick();

            Until(() => Shots().Length == 1);
            Thread.Sleep(1500);
            Application.DoEvents();
            Assert.Single(Shots());
            Assert.Equal("", Controls<StatusStrip>(form).Single().Items["statusLabel"].Text);
        }

        [Fact]
        public void TheCountdownIsShownOverThePreviewBeforeTheShot()
        {
            VoiceSettings.Default.InformantEnabled = true;
            VoiceSettings.Default.InformantSeconds = 2;
            var countdown = Controls<InformantCountdownControl>(form).Single();
            Click("miCaptureToFile");

            // With a two-second informant, the countdown must show "1" while no shot has been
            // saved yet.
            Until(() => countdown.Visible && countdown.Controls[0].Text == "1");
            Assert.Empty(Shots());
            Until(() => Shots().Length == 1);
            VoiceSettings.Default.Reset();
        }

        [Fact]
        public void ApplyingAProfileTurnsThePreviewAsTheProfileSays()
        {
            CoreSettingsProvider.Init(new ModuleAppSettings[] { new CoreModuleAppSettings() });
            var profiles = container.Resolve<IProfilesService>();
            MenuItem("Rotate &left").PerformClick();
            // The profile takes every settings type while the preview is turned left, and the
            // rotation is reset before the profile is applied.
            profiles.Create("Turned", (SettingsType[])Enum.GetValues(typeof(SettingsType)));
            MenuItem("Reset r&otation").PerformClick();
            var preview = Controls<Control>(form).OfType<IPreviewContainer>().Single();
            Until(() => preview.PreviewFrameSize == new Size(640, 480));

            profiles.Apply("Turned");
            Until(() => preview.PreviewFrameSize == new Size(480, 640));
            profiles.Delete("Turned");
            MenuItem("Reset r&otation").PerformClick();
        }

        [Fact]
        public void UntickingAButtonInTheSettingsHidesIt()
        {
            CoreSettings.Default.ShowCaptureToClipboardButton = false;

            // Changing the setting alone, with no dialog, is expected to hide the button at once.
            Assert.False(Field<Control>(presenter, "btnCaptureToClipboard").Visible);
        }

        [Fact]
        public void BackgroundCorrectionIsKeptInItsSettingsFile()
        {
            MenuItem("&Background correction...").PerformClick();
            var options = Application.OpenForms.OfType<BackgroundCorrectionOptionsForm>().Single();
            Field<CheckBox>(options, "chkProcessingEnabled").Checked = true;
            Field<Button>(options, "btnOk").PerformClick();

            // A new Settings instance reads from the settings store, so Enabled being true shows
            // that OK saved it.
            Assert.True(new BackgroundCorrection.Properties.Settings().Enabled);
            BackgroundCorrection.Properties.Settings.Default.Reset();
        }

        [Fact]
        public void ACameraPluggedInAgainIsConnected()
        {
            SimulatedCamera.Unplug();
            Until(() => !Controller.IsCameraConnected);

            SimulatedCamera.Plug();
            Until(() => Controller.IsCameraConnected);
        }

        [Fact]
        public void TheCamerasShootButtonCaptures()
        {
            SimulatedCamera.PressShutter();

            Until(() => Shots().Length == 1);
        }

        [Fact]
        public void CompactModeHidesTheMenuAndTheStatusBarAndKeepsTheWindowModesSize()
        {
            Size windowMode = form.Size;
            Click("miCompactMode");

            Assert.False(((IMainForm)form).MainMenu.Visible);
            Assert.False(Controls<StatusStrip>(form).Single().Visible);
            form.Close();
            // After compact mode and closing, the stored window size is the size from before
            // compact mode.
            Assert.Equal(windowMode, CoreSettings.Default.MainFormSize);
        }

        [Fact]
        public void ExitClosesTheWindowAndStopsTheCamera()
        {
            MenuItem("E&xit").PerformClick();
            Application.DoEvents();

            Assert.False(form.Visible);
            Assert.False(Controller.IsCameraConnected);
        }

        [Fact]
        public void AnotherInstancesShutdownMessageClosesTheWindowAsExitDoes()
        {
            // With HideToTray on, the shutdown message is still expected to close the window and
            // stop the camera.
            CoreSettings.Default.HideToTray = true;
            ((IMessageHandler)presenter).Shutdown();
            Application.DoEvents();

            Assert.False(form.Visible);
            Assert.False(Controller.IsCameraConnected);
        }

        [Fact]
        public void LockingTheSettingsDisablesTheSettingsMenus()
        {
            container.Resolve<IAuthorizationService>().LockedMode = true;
            Application.DoEvents();

            // Locking is expected to disable the options menu item once messages are pumped.
            Assert.False(Item("miOptions").Enabled);
            container.Resolve<IAuthorizationService>().LockedMode = false;
        }

        [Fact]
        public void ZoomControlMovesTheCamerasZoom()
        {
            var zoomControl = Controls<ZoomControl>(form).Single();
            zoomControl.MinimizeZoom();
            Until(() => SimulatedCamera.Zoom == 0);

            zoomControl.MaximizeZoom();
            // Minimizing drives the zoom to 0, and maximizing drives it to the controller's
            // MaxZoom.
            Until(() => SimulatedCamera.Zoom == Controller.MaxZoom);
        }

        #region Helpers

        private ApplicationController Controller
        {
            // Resolved from the container each time it is used.
            get { return container.Resolve<ApplicationController>(); }
        }

        private string[] Shots()
        {
            // The folder is deleted in the constructor, so it may not exist before the first save;
            // in that case there are no shots.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.jpg", SearchOption.AllDirectories) : new string[0];
        }

        /// <summary>
        /// Mean absolute difference per colour channel, from 0 to 255, over every eighth pixel in
        /// both directions. For the 1200 by 200 band that is 150 × 25 = 3750 samples; a single
        /// sample of (255, 0, 0) against black would give 255 / 1 / 3 = 85. An empty area gives 0 /
        /// 0, which is NaN.
        /// </summary>
        private static double Difference(Bitmap a, Bitmap b, Rectangle area)
        {
            double sum = 0;
            int count = 0;
            for (int y = area.Top; y < area.Bottom; y += 8)
                for (int x = area.Left; x < area.Right; x += 8)
                {
                    Color p = a.GetPixel(x, y), q = b.GetPixel(x, y);
                    sum += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
                    count++;
                }
            return sum / count / 3;
        }

        private ToolStripItem MenuItem(string text)
        {
            // Searches only the items directly under each top-level menu and matches the full
            // text, & included; First throws if nothing matches.
            return ((IMainForm)form).MainMenu.Items.OfType<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.OfType<ToolStripItem>()).First(item => item.Text == text);
        }

        private ToolStripItem Item(string field)
        {
            // Looked up on CoreMainFormPresenterBase itself, because reflection does not return
            // private fields declared on a base class when asked on a derived type.
            var adapter = (MenuItemAdapter)typeof(CoreMainFormPresenterBase).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter);
            return adapter.GetToolStripItem();
        }

        private void Click(string field)
        {
            Item(field).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Waits for the condition while the window's messages are pumped, as the program's message loop does.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            // Up to 200 tries of 100 ms, about 20 seconds, pumping messages after each sleep; the
            // final Assert fails the test if the condition is still false.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            Assert.True(condition());
        }

        #endregion
    }
}
