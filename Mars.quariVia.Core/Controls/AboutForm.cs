using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mars.Common;
using Mars.quariVia.Core.Protection;

namespace Mars.quariVia.Core.Controls
{
	/// <summary>
	/// Provides text and license information of this program.
	/// </summary>
	public class AboutForm : Form
	{
		private readonly Icon logo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label lblComponents;
		private Label lblSerialNumber;
		private Label labelProductName;
		private PictureBox logoPictureBox;
		private Button okButton;
		private Label lblCopyRight;
		private LinkLabel llblSales;

		/// <summary>
		/// Initializes a new instance of the <see cref="AboutForm"/> class.
		/// </summary>
		public AboutForm()
		{
			InitializeComponent();
		}

		public AboutForm(Icon logo)
			: this()
		{
			// Optional; when null the picture box is left as the designer set it.
			this.logo = logo;
		}

		private void AboutFormLoad(object sender, EventArgs e)
		{
			if (logo != null)
				logoPictureBox.Image = logo.ToBitmap();
			Text = String.Format("{0} {1}", Text, AppInfo.ProductName);
			labelProductName.Text = String.Format("{0} {1}", AppInfo.ProductName, AppInfo.Version);
			labelProductName.Visible = true;
			if (ProtectionStatus.DemoMode)
			{
				lblSerialNumber.Text = TxtRes.NotActivated;
			}
			else
			{
				lblSerialNumber.Text = TxtRes.SerialNumber;
				lblSerialNumber.Text += Environment.NewLine + ActivationCheck.SerialNumber;
			}
			lblComponents.Visible = false;
			// Set in code after the components label is hidden, replacing the size the designer
			// resources gave.
			Size = new Size(274, 228);

			string text = llblSales.Text + AppInfo.Sales;
			llblSales.Text = text;
			// Clears the default link that covers the whole text, so only the ranges added below
			// are clickable.
			llblSales.LinkArea = new LinkArea(0, 0);

			var httpRegex = new Regex(@"(?<http>http://\S*)((\s+)|$)");
			foreach (Match match in httpRegex.Matches(text))
			{
				Group httpGroup = match.Groups["http"];
				llblSales.Links.Add(httpGroup.Index, httpGroup.Length, httpGroup.Value);
			}
			// Matches a run of non-space characters that contains @ and is bounded by whitespace
			// or the ends of the text.
			var emRegex = new Regex(@"((\s+)|^)(?<em>\S*@\S*)((\s+)|$)");
			foreach (Match match in emRegex.Matches(text))
			{
				Group emGroup = match.Groups["em"];
				llblSales.Links.Add(emGroup.Index, emGroup.Length, "mailto:" + emGroup.Value);
			}
		}

		private void SalesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(e.Link.LinkData as string);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.lblComponents = new System.Windows.Forms.Label();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.labelProductName = new System.Windows.Forms.Label();
			this.logoPictureBox = new System.Windows.Forms.PictureBox();
			this.okButton = new System.Windows.Forms.Button();
			this.lblCopyRight = new System.Windows.Forms.Label();
			this.llblSales = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// lblComponents
			// 
			resources.ApplyResources(this.lblComponents, "lblComponents");
			this.lblComponents.Name = "lblComponents";
			// 
			// lblSerialNumber
			// 
			resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
			this.lblSerialNumber.Name = "lblSerialNumber";
			// 
			// labelProductName
			// 
			resources.ApplyResources(this.labelProductName, "labelProductName");
			this.labelProductName.Name = "labelProductName";
			// 
			// logoPictureBox
			// 
			resources.ApplyResources(this.logoPictureBox, "logoPictureBox");
			this.logoPictureBox.Name = "logoPictureBox";
			this.logoPictureBox.TabStop = false;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Name = "okButton";
			// 
			// lblCopyRight
			// 
			resources.ApplyResources(this.lblCopyRight, "lblCopyRight");
			this.lblCopyRight.Name = "lblCopyRight";
			// 
			// llblSales
			// 
			resources.ApplyResources(this.llblSales, "llblSales");
			this.llblSales.Name = "llblSales";
			this.llblSales.TabStop = true;
			this.llblSales.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SalesLinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.llblSales);
			this.Controls.Add(this.lblComponents);
			this.Controls.Add(this.lblSerialNumber);
			this.Controls.Add(this.lblCopyRight);
			this.Controls.Add(this.labelProductName);
			this.Controls.Add(this.logoPictureBox);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AboutFormLoad);
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
