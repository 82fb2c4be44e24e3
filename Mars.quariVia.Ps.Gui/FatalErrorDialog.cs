/*
 * A fixed-size modal dialog with a message and Retry and Close buttons, which set the Retry or
 * Cancel result. After the layout is built, the constructor fits the dialog's height to the
 * wrapped message.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.quariVia.Ps.Gui.Properties;

namespace Mars.quariVia.Ps.Gui
{
	/// <summary>
	/// Tells the user that the camera driver failed; <see cref="DialogResult.Retry"/> asks to connect the camera again.
	/// </summary>
	public class FatalErrorDialog : Form
	{
		private Label lblMessage;
		private Button btnRetry;
		private Button btnClose;

		public FatalErrorDialog()
		{
			InitializeComponent();
			// The label's height is measured with word wrap at its fixed width of 356 pixels. The
			// buttons are placed 16 pixels below it, and the client area ends 12 pixels below the
			// buttons.
			lblMessage.Height = TextRenderer.MeasureText(lblMessage.Text, lblMessage.Font, new Size(lblMessage.Width, 0), TextFormatFlags.WordBreak).Height;
			btnRetry.Top = btnClose.Top = lblMessage.Bottom + 16;
			ClientSize = new Size(ClientSize.Width, btnRetry.Bottom + 12);
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.btnRetry = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// lblMessage
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(356, 13);
			this.lblMessage.Text = Resources.FatalErrorDialog_Text;
			// btnRetry
			this.btnRetry.DialogResult = DialogResult.Retry;
			this.btnRetry.Location = new Point(212, 40);
			this.btnRetry.Size = new Size(75, 23);
			this.btnRetry.Text = "Retry";
			// btnClose
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(293, 40);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.Text = "Close";
			// FatalErrorDialog
			this.AcceptButton = this.btnRetry;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(380, 75);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Resources.FatalErrorDialog_Title;
			this.ResumeLayout(false);
		}
	}
}
