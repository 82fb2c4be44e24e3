/*
 * Dialog that lists the profiles from IProfilesService and applies, renames, copies or deletes the
 * selected one. Each action calls the service and then FillList, which rebuilds the list from the
 * service, refreshes the current-profile label and reselects a given name. Rename and copy first
 * get a name from AskNewName, which repeats the input dialog until the name passes
 * ProfilesUI.NameError and is not taken, or the user cancels.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Lists the profiles; applies, renames, copies and deletes them.
	/// </summary>
	public class ProfileManagerForm : Form
	{
		private readonly IProfilesService profiles;
		private readonly IMessagingService messaging;

		private Label lblCurrent;
		private ListBox lstProfiles;
		private Button btnApply;
		private Button btnRename;
		private Button btnCopy;
		private Button btnDelete;
		private Button btnClose;

		public ProfileManagerForm(IProfilesService profiles, IMessagingService messaging)
		{
			this.profiles = profiles;
			this.messaging = messaging;
			InitializeComponent();
			FillList(profiles.CurrentProfile);
		}

		private string SelectedProfile
		{
			get { return (string)lstProfiles.SelectedItem; }
		}

		private void FillList(string selected)
		{
			string current = profiles.CurrentProfile;
			lblCurrent.Text = string.IsNullOrEmpty(current) ? "No current profile" : "Current profile: " + current;

			lstProfiles.Items.Clear();
			lstProfiles.Items.AddRange(profiles.Profiles);
			// A name not in the list, or null, leaves nothing selected, so the first item is taken
			// instead; an empty list leaves all four action buttons disabled.
			lstProfiles.SelectedItem = selected;
			if (lstProfiles.SelectedIndex < 0 && lstProfiles.Items.Count > 0)
			{
				lstProfiles.SelectedIndex = 0;
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			btnApply.Enabled = btnRename.Enabled = btnCopy.Enabled = btnDelete.Enabled = SelectedProfile != null;
		}

		/// <summary>
		/// Asks for the name of a new profile file; returns null when the user cancels.
		/// </summary>
		private string AskNewName(string title, string description)
		{
			string name;
			// Each pass trims the input. A rejected name shows a warning and the dialog opens
			// again, so only cancelling returns null. The duplicate check ignores case, so "Work"
			// is refused when "work" exists.
			while (messaging.InputDialog(title, description, out name))
			{
				name = name.Trim();
				string error = ProfilesUI.NameError(name);
				if (error == null && profiles.Profiles.Contains(name, StringComparer.OrdinalIgnoreCase))
				{
					error = string.Format("The profile \"{0}\" already exists.", name);
				}
				if (error == null)
				{
					return name;
				}
				messaging.Warn(error);
			}
			return null;
		}

		#region Buttons

		private void BtnApplyClick(object sender, EventArgs e)
		{
			profiles.Apply(SelectedProfile);
			// SelectedProfile is read again after Apply so the same item stays selected once the
			// list is rebuilt.
			FillList(SelectedProfile);
		}

		private void BtnRenameClick(object sender, EventArgs e)
		{
			string name = AskNewName("Rename profile", string.Format("New name of the profile \"{0}\":", SelectedProfile));
			if (name != null)
			{
				profiles.Rename(SelectedProfile, name);
				FillList(name);
			}
		}

		private void BtnCopyClick(object sender, EventArgs e)
		{
			string name = AskNewName("Copy profile", string.Format("Name of the copy of the profile \"{0}\":", SelectedProfile));
			if (name != null)
			{
				profiles.Copy(SelectedProfile, name);
				FillList(name);
			}
		}

		private void BtnDeleteClick(object sender, EventArgs e)
		{
			if (messaging.QuestionDialog(string.Format("Delete the profile \"{0}\"?", SelectedProfile)))
			{
				profiles.Delete(SelectedProfile);
				// Passing null selects the first remaining profile, if any.
				FillList(null);
			}
		}

		#endregion

		private void InitializeComponent()
		{
			this.lblCurrent = new Label();
			this.lstProfiles = new ListBox();
			this.btnApply = new Button();
			this.btnRename = new Button();
			this.btnCopy = new Button();
			this.btnDelete = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// lblCurrent
			this.lblCurrent.AutoEllipsis = true;
			this.lblCurrent.Location = new Point(12, 9);
			this.lblCurrent.Size = new Size(336, 18);
			// lstProfiles
			this.lstProfiles.IntegralHeight = false;
			this.lstProfiles.Location = new Point(12, 32);
			this.lstProfiles.Size = new Size(240, 216);
			this.lstProfiles.SelectedIndexChanged += (s, e) => UpdateButtons();
			this.lstProfiles.DoubleClick += (s, e) => { if (SelectedProfile != null) BtnApplyClick(s, e); };
			// btnApply
			this.btnApply.Location = new Point(264, 32);
			this.btnApply.Size = new Size(84, 23);
			this.btnApply.Text = "Apply";
			this.btnApply.Click += BtnApplyClick;
			// btnRename
			this.btnRename.Location = new Point(264, 61);
			this.btnRename.Size = new Size(84, 23);
			this.btnRename.Text = "Rename...";
			this.btnRename.Click += BtnRenameClick;
			// btnCopy
			this.btnCopy.Location = new Point(264, 90);
			this.btnCopy.Size = new Size(84, 23);
			this.btnCopy.Text = "Copy...";
			this.btnCopy.Click += BtnCopyClick;
			// btnDelete
			this.btnDelete.Location = new Point(264, 119);
			this.btnDelete.Size = new Size(84, 23);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += BtnDeleteClick;
			// btnClose
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(264, 225);
			this.btnClose.Size = new Size(84, 23);
			this.btnClose.Text = "Close";
			// ProfileManagerForm
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(360, 260);
			this.Controls.Add(this.lblCurrent);
			this.Controls.Add(this.lstProfiles);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnRename);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Profiles";
			this.ResumeLayout(false);
		}
	}
}
