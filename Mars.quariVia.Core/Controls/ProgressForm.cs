/*
 * Borderless form with TopLevel off, so it is shown inside a parent control; each change of its
 * Text is copied into a centred label above a marquee bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Busy indicator shown inside the main window: the form's Text over a running marquee bar.
	/// </summary>
	public class ProgressForm : Form
	{
		private Panel pnlFrame;
		private Label lblMessage;
		private ProgressBar progressBar;

		public ProgressForm()
		{
			InitializeComponent();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			lblMessage.Text = Text;
		}

		private void InitializeComponent()
		{
			this.pnlFrame = new Panel();
			this.lblMessage = new Label();
			this.progressBar = new ProgressBar();
			this.pnlFrame.SuspendLayout();
			this.SuspendLayout();
			// lblMessage
			this.lblMessage.Location = new Point(12, 10);
			this.lblMessage.Size = new Size(234, 18);
			this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			// progressBar
			this.progressBar.Location = new Point(12, 34);
			this.progressBar.Size = new Size(234, 16);
			this.progressBar.Style = ProgressBarStyle.Marquee;
			this.progressBar.MarqueeAnimationSpeed = 30;
			// pnlFrame
			this.pnlFrame.BorderStyle = BorderStyle.FixedSingle;
			this.pnlFrame.Dock = DockStyle.Fill;
			this.pnlFrame.Controls.Add(this.lblMessage);
			this.pnlFrame.Controls.Add(this.progressBar);
			// ProgressForm
			this.TopLevel = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ClientSize = new Size(260, 62);
			this.ShowInTaskbar = false;
			this.Controls.Add(this.pnlFrame);
			this.pnlFrame.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
