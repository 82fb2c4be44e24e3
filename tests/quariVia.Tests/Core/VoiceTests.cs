/*
 * Tests the voice service with a container built from CoreModule plus a Commands fake registered
 * as the UI command handler, so each command a recognized phrase runs shows up in its Calls list.
 * Speech is fed through the listener's private SpeechRecognitionEngine with EmulateRecognize, and
 * the voice settings are reset before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Speech.Recognition;
using System.Windows.Forms;
using Autofac;
using Mars.Common;
using Mars.Common.Options;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI;
using Mars.quariVia.Voice;
using Xunit;
using VoiceSettings = Mars.quariVia.Voice.Properties.Settings;

namespace quariVia.Tests.Core
{
    public class VoiceTests : IDisposable
    {
        private readonly IContainer container;
        private readonly Commands commands = new Commands();
        /// <summary>
        /// Serves as the preview area; AddCountDownControl puts the countdown control into it.
        /// </summary>
        private readonly Panel preview = new Panel();

        public VoiceTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            VoiceSettings.Default.Reset();
            // The listener is one for the process: forget the commands of other tests' windows, whose containers are gone.
            foreach (FieldInfo handlers in typeof(QuariViaCommandListener).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(EventHandler<Mars.Common.Tools.EventArgs<string>>)))
                handlers.SetValue(QuariViaCommandListener.Instance, null);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(new string[0]));
            builder.RegisterInstance(commands).As<IUICommandsHandler>();
            container = builder.Build();
        }

        public void Dispose()
        {
            container.Dispose();
        }

        [Fact]
        public void RecognizedPhraseRunsItsCommandWhileTheCommandIsEnabledEvenIfSwitchedOnAfterTheStart()
        {
            var voice = container.Resolve<IVoiceService>();
            voice.AddCountDownControl(preview, preview);
            voice.Start();
            // Voice commands are switched on after Start; the phrases below must still be acted
            // on.
            VoiceSettings.Default.VoiceCommandsEnabled = true;

            Recognize("capture to file");
            // With file capture disabled, the second "capture to file" is dropped, so Calls holds
            // file once and then focus.
            commands.FileEnabled = false;
            Recognize("capture to file");
            Recognize("update focus");

            Assert.Equal(new[] { "file", "focus" }, commands.Calls);
        }

        [Fact]
        public void CountdownShowsItsControlOnlyWhenTheInformantIsEnabled()
        {
            var voice = container.Resolve<IVoiceService>();
            voice.AddCountDownControl(preview, preview);
            voice.Start();
            // Start left exactly one countdown control in the preview; Single throws otherwise.
            var countdown = preview.Controls.OfType<InformantCountdownControl>().Single();
            var shown = new List<bool>();
            EventHandler<Mars.Common.Tools.EventArgs<int>> onTick = (s, e) => shown.Add(countdown.Visible);
            Informant.Instance.Tick += onTick;

            voice.RunInformant();
            // After the reset the informant is off, so running it raises no tick.
            Assert.Empty(shown);

            VoiceSettings.Default.InformantEnabled = true;
            VoiceSettings.Default.InformantSeconds = 1;
            voice.RunInformant();
            Informant.Instance.Tick -= onTick;
            // Ticks are expected to have been raised by the time RunInformant returns, with the
            // countdown visible during at least one of them.
            Assert.Contains(true, shown);

            countdown.Show();
            voice.ResetInformant();
            // ResetInformant hides a countdown that is showing.
            Assert.False(countdown.Visible);
        }

        [Fact]
        public void VoicePageSavesWhatItShows()
        {
            var page = container.Resolve<IEnumerable<IOptionPage>>().OfType<VoiceOptionsPage>().Single();
            page.LoadFromSettings();
            ((CheckBox)typeof(VoiceOptionsPage).GetField("cbInformant", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).Checked = true;
            page.SaveToSettings();

            // Reload reads back the stored value, which shows that SaveToSettings persisted it.
            VoiceSettings.Default.Reload();
            Assert.True(VoiceSettings.Default.InformantEnabled);
        }

        private static void Recognize(string phrase)
        {
            // The engine is the listener's private field; EmulateRecognize runs recognition on the
            // given text as if it had been heard.
            var engine = (SpeechRecognitionEngine)typeof(QuariViaCommandListener).GetField("engine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(QuariViaCommandListener.Instance);
            engine.EmulateRecognize(phrase);
        }

        private class Commands : IUICommandsHandler
        {
            public readonly List<string> Calls = new List<string>();
            public bool FileEnabled = true;

            /// <summary>
            /// Both streams never emit a value.
            /// </summary>
            public IObservable<bool> IsCapturing { get { return Observable.Never<bool>(); } }
            public IObservable<Unit> CaptureCompleted { get { return Observable.Never<Unit>(); } }
            public void CaptureToFile() { Calls.Add("file"); }
            /// <summary>
            /// File capture is the only command that can be switched off, through FileEnabled.
            /// </summary>
            public bool IsCaptureToFileEnabled { get { return FileEnabled; } }
            public void CaptureToTwain() { Calls.Add("twain"); }
            public bool IsCaptureToTwainEnabled { get { return true; } }
            public void CaptureToClipboard() { Calls.Add("clipboard"); }
            public void ToggleCameraSettings() { }
            public void UpdateAeAf() { Calls.Add("focus"); }
            public bool IsUpdateAeAfEnabled { get { return true; } }
        }
    }
}
