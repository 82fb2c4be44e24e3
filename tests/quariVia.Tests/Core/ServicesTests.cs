/*
 * Exercises core services resolved from an Autofac container built with CoreModule: profiles, the
 * password lock, external tools, the file capture destination, and the options, about, error
 * report, update and new profile dialogs. Each test runs on a fresh instance with reset settings,
 * an emptied temp folder and a new container. Answer must be called before the call that opens a
 * modal dialog, because its steps run from Application.Idle inside that dialog's message loop and
 * log message box texts into messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;
using Mars.quariVia.Core.CaptureDestinations;
using Mars.quariVia.Core.Controls;
using Mars.quariVia.Core.Options;
using Mars.quariVia.Core.Options.Pages;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;
using Xunit;
using static quariVia.Tests.Forms;

namespace quariVia.Tests.Core
{
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// Image folder for the capture tests; it is deleted and recreated empty for each test, so
        /// a test can compare its whole file listing.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "quariViaServicesTests");
        private readonly IContainer container;
        /// <summary>
        /// Message box texts in the order the boxes appeared; tests read the newest one with Last.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public ServicesTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            Settings.Default.Reset();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            var builder = new ContainerBuilder();
            builder.RegisterModule(new CoreModule(new string[0]));
            container = builder.Build();
        }

        public void Dispose()
        {
            container.Dispose();
        }

        [Fact]
        public void ProfileBringsBackItsSettingsUnderItsNewNamesUntilDeleted()
        {
            // Profiles left by earlier runs are removed so that the exact profile lists asserted
            // below hold.
            if (Directory.Exists(CoreSettingsProvider.ProfilesDir))
                Directory.Delete(CoreSettingsProvider.ProfilesDir, true);
            CoreSettingsProvider.Init(new ModuleAppSettings[] { new CoreModuleAppSettings() });
            var profiles = container.Resolve<IProfilesService>();
            Settings.Default.ImagePrefix = "Portrait";
            profiles.Create("Portraits", new[] { SettingsType.User });

            Settings.Default.ImagePrefix = "Other";
            // Saving "Other" first means the restored prefix can only come from the profile, not
            // from an unsaved value.
            Settings.Default.Save();
            profiles.Apply("Portraits");
            Assert.Equal("Portrait", Settings.Default.ImagePrefix);

            profiles.Rename("Portraits", "Passports");
            profiles.Copy("Passports", "Visas");
            // Rename keeps the renamed profile current, while Copy adds "Visas" without switching
            // to it.
            Assert.Equal("Passports", profiles.CurrentProfile);
            Assert.Equal(new[] { "Passports", "Visas" }, profiles.Profiles);

            profiles.Delete("Passports");
            Assert.Equal(new[] { "Visas" }, profiles.Profiles);
            // Deleting the current profile leaves no current profile, shown as an empty name.
            Assert.Equal("", profiles.CurrentProfile);
        }

        [Fact]
        public void LockedSettingsOpenOnlyToTheRightPasswordAndLockAgainOnExit()
        {
            var auth = container.Resolve<IAuthorizationService>();
            // Answers three modal forms in turn: the password is typed into two of them, each
            // confirmed with the accept button, and the third is closed.
            Answer(Type("secret"), Type("secret"), Close);
            auth.ChangePassword();
            auth.ToggleLockedMode();
            Assert.True(auth.LockedMode);

            Answer(Type("wrong"), Close);
            auth.ToggleLockedMode();
            Assert.True(auth.LockedMode);
            Assert.Equal("The password is wrong.", messages.Last());

            Answer(Type("secret"));
            auth.ToggleLockedMode();
            Assert.False(auth.LockedMode);

            // Reload reads the stored settings back, so the assertion shows that the lock and
            // LockOnExit were both saved, with the lock switched on by the exit handler.
            auth.ToggleLockOnExit();
            auth.HandleApplicationExit();
            Settings.Default.Reload();
            Assert.True(Settings.Default.LockedMode && Settings.Default.LockOnExit);
        }

        [Fact]
        public void ToolMarkedToRunAfterProcessingGetsTheSavedFile()
        {
            string copies = Path.Combine(folder, "copies");
            Directory.CreateDirectory(copies);
            container.Resolve<IExternalToolsService>().SaveTools(new[]
            {
                new ExternalTool { Title = "Copy", Command = "/bin/cp", Arguments = ExternalTool.ImageListMacro + " \"" + copies + "\"", ExecuteAfterProcessing = true }
            });
            Settings.Default.ImageFolder = folder;
            Settings.Default.ImagePrefix = "Shot";

            using (var image = new Bitmap(32, 24))
                container.Resolve<FileCaptureDestination>().Receive(new ProcessorContext { Preview = image, PropertyItems = new PropertyItem[0] });

            string copy = Path.Combine(copies, "Shot0001.jpg");
            // The copy is polled every 100 ms for up to 50 tries, about five seconds, because the
            // tool finishes apart from the save.
            for (int i = 0; i < 50 && !File.Exists(copy); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(copy));
        }

        [Fact]
        public void TooLowSizeLimitSavesNothingAndLeavesTheEarlierFile()
        {
            Settings.Default.ImageFolder = folder;
            Settings.Default.ImagePrefix = "Same";
            Settings.Default.UseImageCounter = false;
            Settings.Default.ImageFormat = ".png";
            Settings.Default.LimitImageSize = true;
            Settings.Default.ImageSizeLimit = 1;
            var random = new Random(1);
            using (var image = new Bitmap(100, 100))
            {
                image.Save(Path.Combine(folder, "Same.jpg"), ImageFormat.Jpeg);
                // Each of the 10000 pixels gets a random colour: i % 100 is the column and i / 100
                // the row, so i = 250 sets pixel (50, 2). The noise keeps the encoded file large.
                for (int i = 0; i < 10000; i++)
                    image.SetPixel(i % 100, i / 100, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                // Closes the message box that reports the refused save.
                Answer(Close);
                container.Resolve<FileCaptureDestination>().Receive(new ProcessorContext { Preview = image, PropertyItems = new PropertyItem[0] });
            }

            Assert.Contains("size limit is too low", messages.Last());
            // The listing holds only Same.jpg, so no new file was written and the earlier one was
            // left in place.
            Assert.Equal(new[] { Path.Combine(folder, "Same.jpg") }, Directory.GetFiles(folder));
        }

        [Fact]
        public void OptionsShowEveryPageAndSaveOnlyValidValues()
        {
            string[] tabs = null;
            // The first step records the tab names, enters a prefix containing a slash and presses
            // OK. OK shows a message box while that step is still running, and because Answer
            // still holds the second step, nested Idle events close that box before form.Close
            // runs.
            Answer(form =>
            {
                tabs = Field<TabControl>(form, "tabControl").TabPages.Cast<TabPage>().Select(tab => tab.Text).ToArray();
                SetPrefix(form, "bad/prefix");
                form.Close();
            }, Close);
            container.Resolve<IOptionsService>().Show();

            Assert.Equal(new[] { "General", "Files", "Processing", "External tools", "Language", "Voice" }, tabs);
            Assert.Contains("prefix", messages.Last());
            // The rejected prefix was not stored; "Image" is the value left by the reset in the
            // constructor.
            Assert.Equal("Image", Settings.Default.ImagePrefix);

            Answer(form => SetPrefix(form, "Studio"), Close);
            container.Resolve<IOptionsService>().Show();
            Settings.Default.Reload();
            Assert.Equal("Studio", Settings.Default.ImagePrefix);
        }

        [Fact]
        public void AboutErrorReportAndUpdateCheckTellTheUser()
        {
            Answer(form => { Assert.IsType<AboutForm>(form); form.Close(); });
            container.Resolve<IAboutService>().Show();

            Answer(Close);
            container.Resolve<IHelpService>().SendErrorReport();
            // The message is split at line breaks, spaces and quotes, and the first piece naming
            // an existing file is taken; First throws if there is none, so the message must
            // contain the report's path.
            Assert.True(File.Exists(messages.Last().Split(new[] { '\n', ' ', '"' }).First(File.Exists)));

            string source = Path.Combine(folder, "version.txt");
            File.WriteAllText(source, "99.0.0");
            Mars.Common.Properties.Settings.Default.UpdateSource = source;
            Answer(Close);
            container.Resolve<IUpdaterService>().CheckUpdate(false);
            Assert.Contains("99.0.0", messages.Last());
        }

        [Fact]
        public void EachAddedExternalToolKeepsItsOwnValues()
        {
            Answer(form =>
            {
                var page = Controls<ExternalToolsOptionsPage>(form).Single();
                Field<TabControl>(form, "tabControl").SelectedTab = (TabPage)page.Parent;
                // Each round adds a tool and types into the title box; the final assertion shows
                // that each title went to its own tool, in adding order, rather than both titles
                // going into one entry.
                foreach (string title in new[] { "ToolA", "ToolB" })
                {
                    Field<Button>(page, "btnAdd").PerformClick();
                    Field<TextBox>(page, "txtTitle").Text = title;
                }
                Field<Button>(form, "btnOK").PerformClick();
            }, Close);
            container.Resolve<IOptionsService>().Show();

            Assert.Equal(new[] { "ToolA", "ToolB" }, container.Resolve<IExternalToolsService>().Tools.Select(tool => tool.Title));
        }

        [Fact]
        public void NewProfileWizardTakesTheTypesTickedAgainAndReplacesTheProfileOfTheNameInAnyCase()
        {
            CoreSettingsProvider.Init(new ModuleAppSettings[] { new CoreModuleAppSettings() });
            if (Directory.Exists(CoreSettingsProvider.ProfilesDir))
                Directory.Delete(CoreSettingsProvider.ProfilesDir, true);
            container.Resolve<IProfilesService>().Create("Studio", new[] { SettingsType.User });
            Answer(form =>
            {
                Controls<TextBox>(form).First().Text = "studio";
                Field<Button>(form, "btnNext").PerformClick();
                // Each pass clicks every check box through mouse messages and then Finish; the
                // second step answers the next modal form by setting its DialogResult to Yes,
                // which closes a modal form.
                for (int i = 0; i < 2; i++)
                {
                    Controls<CheckBox>(form).ToList().ForEach(Click);
                    Field<Button>(form, "btnFinish").PerformClick();
                }
            }, form => form.DialogResult = DialogResult.Yes);
            container.Resolve<IProfilesUI>().NewProfile();

            // One profile with five types remains, so the existing "Studio" profile was replaced
            // rather than joined by a second profile.
            Assert.Equal(5, CoreSettingsProvider.GetProfiles().Single().Types.Length);
        }

        [Fact]
        public void NewProfileWizardGoesBackAndCancelsAfterARefusedFinish()
        {
            bool back = false;
            DialogResult result = DialogResult.None;
            Answer(form =>
            {
                Controls<TextBox>(form).First().Text = "Studio";
                Field<Button>(form, "btnNext").PerformClick();
                Controls<CheckBox>(form).ToList().ForEach(Click);
                Field<Button>(form, "btnFinish").PerformClick();
                Click(Field<Button>(form, "btnBack"));
                back = Controls<TextBox>(form).Any();
                Controls<TextBox>(form).First().Text = "";
                Click(Field<Button>(form, "btnCancel"));
                result = form.DialogResult;
                form.Close();
            });
            container.Resolve<IProfilesUI>().NewProfile();

            Assert.True(back);
            Assert.Equal(DialogResult.Cancel, result);
        }

        #region Dialogs

        /// <summary>
        /// Handles the next modal windows in turn, from the message loop they run in; message boxes' texts are kept.
        /// </summary>
        private void Answer(params Action<Form>[] steps)
        {
            var queue = new Queue<Action<Form>>(steps);
            var handled = new HashSet<Form>();
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                // OpenForms keeps opening order, so LastOrDefault picks the newest visible modal
                // form not yet answered.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !handled.Contains(f));
                if (form == null || queue.Count == 0)
                    return;
                // The form is marked before its step runs, so Idle events raised while the step
                // runs or while the form closes do not answer it twice.
                handled.Add(form);
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                    messages.Add((string)text.GetValue(form));
                var step = queue.Dequeue();
                // The handler unsubscribes once the last step is taken and before that step runs,
                // so windows opened by that step are left to it and a later Answer starts without
                // this handler.
                if (queue.Count == 0)
                    Application.Idle -= onIdle;
                // The step runs inside the dialog's message loop, so the remaining steps can still
                // answer a window it opens, through nested Idle events.
                step(form);
            };
            Application.Idle += onIdle;
        }

        /// <summary>
        /// Types into the first text box found in the form and presses the form's accept button.
        /// </summary>
        private static Action<Form> Type(string text)
        {
            return form =>
            {
                Controls<TextBox>(form).First().Text = text;
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        /// <summary>
        /// Presses and releases the left mouse button on the control, as a user's click does.
        /// </summary>
        private static void Click(Control control)
        {
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (int message in new[] { 0x201, 0x202 })
                wndProc.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)1, (IntPtr)0x00050005) });
        }

        private static void Close(Form form)
        {
            form.Close();
        }

        private static void SetPrefix(Form form, string prefix)
        {
            var page = Controls<FileOptionsPage>(form).Single();
            Field<TextBox>(page, "txtImagePrefix").Text = prefix;
            Field<Button>(form, "btnOK").PerformClick();
        }

        #endregion
    }
}
