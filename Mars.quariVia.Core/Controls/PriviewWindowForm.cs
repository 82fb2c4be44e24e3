/*
 * Shows frames pushed from any thread in a zoom-to-fit picture box that fills a resizable window.
 * Each frame is copied and handed to the UI thread with BeginInvoke when needed, and it replaces
 * the previous copy, which is then disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Separate resizable window showing the live preview scaled to fit.
	/// </summary>
	public class PriviewWindowForm : Form
	{
		private PictureBox picPreview;

		public PriviewWindowForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows a copy of the frame; may be called from any thread.
		/// </summary>
		public void UpdatePreview(Bitmap frame)
		{
			// The caller keeps its frame; the form owns and later disposes only this copy.
			var copy = new Bitmap(frame);
			if (InvokeRequired)
				BeginInvoke(new Action<Bitmap>(SetImage), copy);
			else
				SetImage(copy);
		}

		private void SetImage(Bitmap image)
		{
			var old = picPreview.Image;
			picPreview.Image = image;
			if (old != null)
				old.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && picPreview.Image != null)
			{
				picPreview.Image.Dispose();
				picPreview.Image = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.picPreview = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
			this.SuspendLayout();
			// picPreview
			this.picPreview.BackColor = Color.Black;
			this.picPreview.Dock = DockStyle.Fill;
			this.picPreview.SizeMode = PictureBoxSizeMode.Zoom;
			// PriviewWindowForm
			this.ClientSize = new Size(640, 480);
			this.Controls.Add(this.picPreview);
			this.MinimumSize = new Size(160, 120);
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Preview";
			((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
