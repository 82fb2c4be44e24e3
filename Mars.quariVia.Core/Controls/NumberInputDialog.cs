/*
 * Shows a modal dialog with a description and a NumericUpDown, and hands the chosen whole number
 * back through a ref parameter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Asks the user for a whole number within limits.
	/// </summary>
	public class NumberInputDialog : Form
	{
		private Label lblDescription;
		private NumericUpDown numValue;
		private Button btnOK;
		private Button btnCancel;

		private NumberInputDialog(string title, string description, int min, int max, int value)
		{
			InitializeComponent();
			Text = title;
			lblDescription.Text = description;
			lblDescription.Height = TextRenderer.MeasureText(description, lblDescription.Font, new Size(lblDescription.Width, 0), TextFormatFlags.WordBreak).Height;
			numValue.Minimum = min;
			numValue.Maximum = max;
			// The limits are set before Value because NumericUpDown rejects a value outside them.
			// Clamping the start value keeps it within them: min 1, max 10 and value 25 start at
			// 10.
			numValue.Value = Math.Max(min, Math.Min(max, value));
			numValue.Top = lblDescription.Bottom + 8;
			// The number box and buttons follow the measured label height, so a wrapped
			// description does not overlap them.
			btnOK.Top = btnCancel.Top = numValue.Bottom + 12;
			ClientSize = new Size(ClientSize.Width, btnOK.Bottom + 12);
		}

		/// <summary>
		/// Shows the dialog with the value between min and max; returns true and the entered value when the user presses OK.
		/// </summary>
		public static bool ShowDialog(string title, string description, int min, int max, ref int value)
		{
			using (var dialog = new NumberInputDialog(title, description, min, max, value))
			{
				var result = dialog.ShowDialog() == DialogResult.OK;
				if (result)
				{
					// NumericUpDown holds a decimal; on Cancel the caller's value is left
					// unchanged.
					value = (int)dialog.numValue.Value;
				}
				return result;
			}
		}

		private void InitializeComponent()
		{
			this.lblDescription = new Label();
			this.numValue = new NumericUpDown();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
			this.SuspendLayout();
			// lblDescription
			this.lblDescription.Location = new Point(12, 12);
			this.lblDescription.Size = new Size(296, 13);
			// numValue
			this.numValue.Location = new Point(12, 32);
			this.numValue.Size = new Size(120, 20);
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
			// NumberInputDialog
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(320, 99);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.numValue);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
