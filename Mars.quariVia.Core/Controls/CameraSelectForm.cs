using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Lets the user pick one of the attached cameras.
	/// </summary>
	public class CameraSelectForm : Form
	{
		private ListBox lstCameras;
		private Button btnOK;
		private Button btnCancel;
		private ReadOnlyCollection<ICameraInfo> cameras;

		public CameraSelectForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The camera selected in the list, or null.
		/// </summary>
		public ICameraInfo SelectedCameraInfo
		{
			// List indices match the collection because SetCameras adds the names in the
			// collection's order.
			get { return lstCameras.SelectedIndex < 0 ? null : cameras[lstCameras.SelectedIndex]; }
		}

		/// <summary>
		/// Lists the cameras by name and selects the one with the given ID (the first one if none has it).
		/// </summary>
		public void SetCameras(ReadOnlyCollection<ICameraInfo> cameras, string currentCameraId)
		{
			this.cameras = cameras;
			lstCameras.Items.Clear();
			lstCameras.Items.AddRange(cameras.Select(c => (object)c.Name).ToArray());
			// IDs are compared exactly. With no cameras, nothing is selected and
			// SelectedCameraInfo stays null.
			var current = cameras.FirstOrDefault(c => c.ID == currentCameraId);
			if (cameras.Count > 0)
				lstCameras.SelectedIndex = current == null ? 0 : cameras.IndexOf(current);
		}

		private void InitializeComponent()
		{
			this.lstCameras = new ListBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// lstCameras
			this.lstCameras.IntegralHeight = false;
			this.lstCameras.Location = new Point(12, 12);
			this.lstCameras.Size = new Size(296, 134);
			// btnOK
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(152, 158);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// btnCancel
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(233, 158);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// CameraSelectForm
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(320, 193);
			this.Controls.Add(this.lstCameras);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Select camera";
			this.ResumeLayout(false);
		}
	}
}
