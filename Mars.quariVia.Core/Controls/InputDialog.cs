/*
 * Shows a modal dialog with a description and a text box, and returns the typed text through
 * ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Asks the user for a line of text.
	/// </summary>
	public class InputDialog : Form
	{
		private Label lblDescription;
		private TextBox txtInput;
		private Button btnOK;
		private Button btnCancel;

		private InputDialog(string title, string description)
		{
			InitializeComponent();
			Text = title;
			lblDescription.Text = description;
			// The label is measured with word wrapping at its fixed width. The text box, buttons
			// and client height are then moved down so that a long description pushes the controls
			// below it instead of overlapping them.
			lblDescription.Height = TextRenderer.MeasureText(description, lblDescription.Font, new Size(lblDescription.Width, 0), TextFormatFlags.WordBreak).Height;
			txtInput.Top = lblDescription.Bottom + 8;
			btnOK.Top = btnCancel.Top = txtInput.Bottom + 12;
			ClientSize = new Size(ClientSize.Width, btnOK.Bottom + 12);
		}

		/// <summary>
		/// Shows the dialog; returns true and the entered text when the user presses OK.
		/// </summary>
		public static bool ShowDialog(string title, string description, out string input)
		{
			using (var dialog = new InputDialog(title, description))
			{
				var result = dialog.ShowDialog() == DialogResult.OK;
				// On Cancel or on closing the dialog, input is null rather than the typed text.
				input = result ? dialog.txtInput.Text : null;
				return result;
			}
		}

		private void InitializeComponent()
		{
			this.lblDescription = new Label();
			this.txtInput = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// lblDescription
			this.lblDescription.Location = new Point(12, 12);
			this.lblDescription.Size = new Size(296, 13);
			// txtInput
			this.txtInput.Location = new Point(12, 32);
			this.txtInput.Size = new Size(296, 20);
			// btnOK
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(152, 64);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// btnCancel
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(233, 64);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// InputDialog
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(320, 99);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtInput);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
