/*
 * Dialog for a time-lapse run: the user picks the delay between shots in seconds, starts, pauses
 * or stops the run, and sees the shot count and the seconds until the next shot. The form holds no
 * capture logic. Button clicks are re-raised as StartButtonPressed and CancelButtonPressed, and a
 * controller updates the display through Interval and the Set methods, including renaming the
 * buttons as the run changes state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Tlc
{
	public class TimeLapseCaptureForm : Form
	{
		/// <summary>
		/// Occurs when "Start" button is pressed.
		/// </summary>
		public event EventHandler StartButtonPressed;

		/// <summary>
		/// Occurs when "Cancel" button is pressed.
		/// </summary>
		public event EventHandler CancelButtonPressed;

		/// <summary>
		/// Initializes new instance of the <see cref="TimeLapseCaptureForm"/>.
		/// </summary>
		public TimeLapseCaptureForm()
		{
			InitializeComponent();
			// Each handler passes the button itself as the sender, not the form.
			btnStart.Click += (sender, args) => StartButtonPressed.RaiseSafe(btnStart, EventArgs.Empty);
			btnCancel.Click += (sender, args) => CancelButtonPressed.RaiseSafe(btnCancel, EventArgs.Empty);
		}

		#region Interface

		/// <summary>
		/// Gets or sets the interval between shots.
		/// </summary>
		public int Interval
		{
			get { return (int)udDelay.Value; }
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum and
			// Maximum, which InitializeComponent sets to 1 and 1000.
			set { udDelay.Value = value; }
		}

		/// <summary>
		/// Sets the shots done value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetShotsDone(int value)
		{
			lblShotsDone.Text = value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sets the time to next shot value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetTimeToNextShot(int? value)
		{
			// A null value shows "--", the same text the label starts with.
			lblTimeToNextShot.Text = value != null ? value.Value.ToString(CultureInfo.InvariantCulture) : "--";
		}

		/// <summary>
		/// Sets the text of the start button.
		/// </summary>
		/// <param name="text">The text.</param>
		public void SetStartButtonText(string text)
		{
			btnStart.Text = text;
		}

		/// <summary>
		/// Sets the text of the cancel button.
		/// </summary>
		/// <param name="text">The text.</param>
		public void SetCancelButtonText(string text)
		{
			btnCancel.Text = text;
		}

		#endregion

		#region VS code

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region GUI initialization

		/// <summary>
		/// Because btnStart is the AcceptButton, pressing Enter raises StartButtonPressed just like
		/// a click.
		/// </summary>
		private void InitializeComponent()
		{
			this.udDelay = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblTimeToNextShot = new System.Windows.Forms.Label();
			this.lblShotsDone = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.udDelay)).BeginInit();
			this.SuspendLayout();
//
// udDelay
//
			this.udDelay.Location = new System.Drawing.Point(147, 11);
			this.udDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.udDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDelay.Name = "udDelay";
			this.udDelay.Size = new System.Drawing.Size(50, 20);
			this.udDelay.TabIndex = 0;
			this.udDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
//
// label1
//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(50, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Delay in seconds:";
//
// btnStart
//
			this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnStart.Location = new System.Drawing.Point(12, 170);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(75, 23);
			this.btnStart.TabIndex = 2;
			this.btnStart.Text = "Start";
			this.btnStart.UseVisualStyleBackColor = true;
//
// btnCancel
//
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(165, 170);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
//
// groupBox1
//
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Location = new System.Drawing.Point(13, 159);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(227, 2);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
//
// label2
//
			this.label2.Location = new System.Drawing.Point(74, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "Shots done:";
//
// lblTimeToNextShot
//
			this.lblTimeToNextShot.Location = new System.Drawing.Point(144, 62);
			this.lblTimeToNextShot.Name = "lblTimeToNextShot";
			this.lblTimeToNextShot.Size = new System.Drawing.Size(35, 20);
			this.lblTimeToNextShot.TabIndex = 8;
			this.lblTimeToNextShot.Text = "--";
//
// lblShotsDone
//
			this.lblShotsDone.Location = new System.Drawing.Point(144, 42);
			this.lblShotsDone.Name = "lblShotsDone";
			this.lblShotsDone.Size = new System.Drawing.Size(35, 20);
			this.lblShotsDone.TabIndex = 7;
			this.lblShotsDone.Text = "--";
//
// label3
//
			this.label3.Location = new System.Drawing.Point(47, 62);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(94, 20);
			this.label3.TabIndex = 9;
			this.label3.Text = "Time to next shot:";
//
// TimeLapseCaptureForm
//
			this.AcceptButton = this.btnStart;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(252, 205);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblTimeToNextShot);
			this.Controls.Add(this.lblShotsDone);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.udDelay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "TimeLapseCaptureForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Time Lapse Capture";
			((System.ComponentModel.ISupportInitialize)(this.udDelay)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region GUI Fields

		private IContainer components;
		/// <summary>
		/// Holds the delay in whole seconds, from 1 to 1000. It is read and written only through
		/// Interval.
		/// </summary>
		private NumericUpDown udDelay;
		private Label label1;
		private Button btnStart;
		private Button btnCancel;
		private GroupBox groupBox1;
		private Label label2;
		private Label lblTimeToNextShot;
		private Label lblShotsDone;
		private Label label3;

		#endregion

		#endregion
	}
}
