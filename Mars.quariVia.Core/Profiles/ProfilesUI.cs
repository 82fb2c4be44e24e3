using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Profiles;
using Mars.Common.Wizard;
using Mars.quariVia.Core.Controls;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core.Profiles
{
	/// <summary>
	/// The profile commands of the main window: the new profile wizard, the profile menu, updating and the manager.
	/// </summary>
	internal class ProfilesUI : IProfilesUI
	{
		/// <summary>
		/// What the settings of each type are, as the modules fill them (core, image processor, Ps GUI).
		/// </summary>
		private static readonly Dictionary<SettingsType, string> TypeNames = new Dictionary<SettingsType, string>
			{
				{ SettingsType.User, "File saving and cropping" },
				{ SettingsType.Roaming, "Image processing and color correction" },
				{ SettingsType.General, "Main window and hot keys" },
				{ SettingsType.Local, "Processing window position and method" },
				{ SettingsType.System, "Result image size" }
			};

		private readonly IProfilesService profiles;
		private readonly IMessagingService messaging;
		private readonly Func<IMasterForm> wizardFactory;
		private readonly Lazy<IMainForm> mainForm;
		private ContextMenuStrip selectMenu;

		public ProfilesUI(IProfilesService profiles, IMessagingService messaging, Func<IMasterForm> wizardFactory, Lazy<IMainForm> mainForm)
		{
			this.profiles = profiles;
			this.messaging = messaging;
			this.wizardFactory = wizardFactory;
			this.mainForm = mainForm;
		}

		/// <summary>
		/// The main form is fetched only when a dialog needs an owner.
		/// </summary>
		private IWin32Window Owner
		{
			get { return (Form)mainForm.Value; }
		}

		/// <summary>
		/// Tells what is wrong with the name for a profile, or returns null when it is fine.
		/// </summary>
		internal static string NameError(string name)
		{
			// Callers pass a trimmed name, so a name of only spaces is reported as empty. The name
			// becomes a file name, hence the check on invalid file name characters.
			if (name.Length == 0)
			{
				return "Enter the name of the profile.";
			}
			if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				return "The name cannot contain any of these characters: \\ / : * ? \" < > |";
			}
			return null;
		}

		#region New profile

		/// <summary>
		/// A two-page wizard: name, then settings types. Nothing is created unless it ends with OK.
		/// </summary>
		public void NewProfile()
		{
			var errors = new ErrorProvider();
			var txtName = new TextBox { Width = 300 };
			// Trimmed here as well as when the name is read, so the value checked is the value
			// used.
			txtName.Validating += (s, e) => e.Cancel = !Check(errors, txtName, NameError(txtName.Text.Trim()));
			UserControl namePage = CreatePage(
				"A profile keeps your settings under a name, so that you can switch to them later.\n\nName of the new profile:",
				txtName);

			// One box per settings type, all checked. Tag holds the type that is read back after
			// the wizard. The boxes are stacked 26 pixels apart, and CreatePage then moves them
			// below the label.
			var boxes = TypeNames.Select(type => new CheckBox { Text = type.Value, Tag = type.Key, Checked = true, AutoSize = true }).ToArray();
			for (int i = 0; i < boxes.Length; i++)
			{
				boxes[i].Top = i * 26;
			}
			UserControl typesPage = CreatePage("Settings that the profile keeps:", boxes);
			// Checked once for the page: Mono keeps the focus on a box whose own check failed.
			typesPage.Validating += (s, e) => e.Cancel = !Check(errors, boxes[0], boxes.Any(box => box.Checked) ? null : "Choose at least one kind of settings.");

			string name;
			SettingsType[] types;
			IMasterForm wizard = wizardFactory();
			// The wizard is disposed only if it implements IDisposable. The name and types are
			// read inside the block, before the pages are disposed.
			using (wizard as IDisposable)
			using (namePage)
			using (typesPage)
			using (errors)
			{
				wizard.AddPage(namePage);
				wizard.AddPage(typesPage);
				if (wizard.ShowDialog(Owner) != DialogResult.OK)
				{
					return;
				}
				name = txtName.Text.Trim();
				types = boxes.Where(box => box.Checked).Select(box => (SettingsType)box.Tag).ToArray();
			}

			// A name that differs only in letter case replaces that profile, not a second file beside it.
			name = profiles.Profiles.FirstOrDefault(profile => string.Equals(profile, name, StringComparison.OrdinalIgnoreCase)) ?? name;
			// After the line above, a matching name already has the existing letter case.
			// Declining the replacement creates nothing.
			if (profiles.Profiles.Contains(name, StringComparer.OrdinalIgnoreCase)
				&& !messaging.QuestionDialog(string.Format("The profile \"{0}\" already exists. Replace it?", name)))
			{
				return;
			}
			profiles.Create(name, types);
		}

		private static UserControl CreatePage(string text, params Control[] controls)
		{
			// Focus may leave a wrong entry; the wizard still checks the page before it goes on.
			var page = new UserControl { AutoValidate = AutoValidate.EnableAllowFocusChange };
			var label = new Label { Text = text, Location = new Point(0, 0), Width = 460 };
			// The label height is measured with word wrap at its width, so the controls start
			// below the whole text.
			label.Height = TextRenderer.MeasureText(text, label.Font, new Size(label.Width, 0), TextFormatFlags.WordBreak).Height;
			page.Controls.Add(label);
			foreach (Control control in controls)
			{
				// Added to the control's own Top, so offsets set by the caller, such as the
				// stacked check boxes, are kept.
				control.Top += label.Bottom + 8;
				page.Controls.Add(control);
			}
			return page;
		}

		private static bool Check(ErrorProvider errors, Control control, string error)
		{
			// An empty string clears the error mark.
			errors.SetError(control, error ?? string.Empty);
			return error == null;
		}

		#endregion

		#region Select, update, manage

		public void ShowSelectProfileMenu(Point location)
		{
			// The menu is created once. Its items are rebuilt each time, so it reflects profiles
			// added, renamed or deleted since.
			if (selectMenu == null)
			{
				selectMenu = new ContextMenuStrip();
			}
			selectMenu.Items.Clear();

			string current = profiles.CurrentProfile;
			foreach (string name in profiles.Profiles)
			{
				// Each click handler captures its own name.
				string profile = name;
				var item = new ToolStripMenuItem(profile) { Checked = profile == current };
				item.Click += (s, e) => profiles.Apply(profile);
				selectMenu.Items.Add(item);
			}
			// A disabled placeholder is shown when there are no profiles, so the menu still opens
			// with something in it.
			if (selectMenu.Items.Count == 0)
			{
				selectMenu.Items.Add(new ToolStripMenuItem("No profiles") { Enabled = false });
			}

			// The location is in the commands panel, which fills the right panel.
			selectMenu.Show(mainForm.Value.RightPanel, location);
		}

		public void ShowUpdateProfile()
		{
			string current = profiles.CurrentProfile;
			// With no current profile there is nothing to update, so the new profile wizard is
			// offered instead.
			if (string.IsNullOrEmpty(current))
			{
				NewProfile();
				return;
			}

			if (messaging.QuestionDialog(string.Format("Save the current settings into the profile \"{0}\"?", current)))
			{
				profiles.Update(current);
			}
		}

		public void ShowManager()
		{
			using (var form = new ProfileManagerForm(profiles, messaging))
			{
				form.ShowDialog(Owner);
			}
		}

		#endregion
	}
}
