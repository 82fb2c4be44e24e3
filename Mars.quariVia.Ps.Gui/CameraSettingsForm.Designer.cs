namespace Mars.quariVia.Ps.Gui
{
	partial class CameraSettingsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(CameraSettingsForm));
			this.labelZoom = new System.Windows.Forms.Label();
			this.tbZoom = new System.Windows.Forms.TrackBar();
			this.labelMetType = new System.Windows.Forms.Label();
			this.cbMetType = new System.Windows.Forms.ComboBox();
			this.labelResolution = new System.Windows.Forms.Label();
			this.cbResolution = new System.Windows.Forms.ComboBox();
			this.labelImageQuality = new System.Windows.Forms.Label();
			this.cbImageQuality = new System.Windows.Forms.ComboBox();
			this.cbWhiteBalance = new System.Windows.Forms.ComboBox();
			this.labelISO = new System.Windows.Forms.Label();
			this.cbISO = new System.Windows.Forms.ComboBox();
			this.labelFocusingZone = new System.Windows.Forms.Label();
			this.cbFocusingZone = new System.Windows.Forms.ComboBox();
			this.labelFlashMode = new System.Windows.Forms.Label();
			this.cbFlashMode = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelCamMode = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.lblZoom = new System.Windows.Forms.Label();
			this.labelWB = new System.Windows.Forms.Label();
			this.labelTv = new System.Windows.Forms.Label();
			this.labelAv = new System.Windows.Forms.Label();
			this.cbTv = new System.Windows.Forms.ComboBox();
			this.cbAv = new System.Windows.Forms.ComboBox();
			this.labelExposureComp = new System.Windows.Forms.Label();
			this.cbExpComp = new System.Windows.Forms.ComboBox();
			this.labelFlashComp = new System.Windows.Forms.Label();
			this.cbFlashComp = new System.Windows.Forms.ComboBox();
			this.tbMode = new System.Windows.Forms.TextBox();
			this.labelRedEye = new System.Windows.Forms.Label();
			this.cbRedEyeCorr = new System.Windows.Forms.ComboBox();
			this.labelFlashPower = new System.Windows.Forms.Label();
			this.cbFlashPower = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.tbZoom)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelZoom
			// 
			resources.ApplyResources(this.labelZoom, "labelZoom");
			this.labelZoom.Name = "labelZoom";
			// 
			// tbZoom
			// 
			resources.ApplyResources(this.tbZoom, "tbZoom");
			this.tbZoom.LargeChange = 3;
			this.tbZoom.Maximum = 6;
			this.tbZoom.Name = "tbZoom";
			this.tbZoom.Scroll += new System.EventHandler(this.tbZoom_Scroll);
			this.tbZoom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbZoom_KeyUp);
			this.tbZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbZoom_MouseUp);
			// 
			// labelMetType
			// 
			resources.ApplyResources(this.labelMetType, "labelMetType");
			this.labelMetType.Name = "labelMetType";
			// 
			// cbMetType
			// 
			resources.ApplyResources(this.cbMetType, "cbMetType");
			this.cbMetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMetType.FormattingEnabled = true;
			this.cbMetType.Name = "cbMetType";
			this.cbMetType.SelectedIndexChanged += new System.EventHandler(this.cbMetType_SelectedIndexChanged);
			// 
			// labelResolution
			// 
			resources.ApplyResources(this.labelResolution, "labelResolution");
			this.labelResolution.Name = "labelResolution";
			// 
			// cbResolution
			// 
			resources.ApplyResources(this.cbResolution, "cbResolution");
			this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			this.cbResolution.Name = "cbResolution";
			this.cbResolution.SelectedIndexChanged += new System.EventHandler(this.cbResolution_SelectedIndexChanged);
			// 
			// labelImageQuality
			// 
			resources.ApplyResources(this.labelImageQuality, "labelImageQuality");
			this.labelImageQuality.Name = "labelImageQuality";
			// 
			// cbImageQuality
			// 
			resources.ApplyResources(this.cbImageQuality, "cbImageQuality");
			this.cbImageQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImageQuality.FormattingEnabled = true;
			this.cbImageQuality.Items.AddRange(new object[] {
            resources.GetString("cbImageQuality.Items"),
            resources.GetString("cbImageQuality.Items1"),
            resources.GetString("cbImageQuality.Items2")});
			this.cbImageQuality.Name = "cbImageQuality";
			this.cbImageQuality.SelectedIndexChanged += new System.EventHandler(this.cbImageQuality_SelectedIndexChanged);
			// 
			// cbWhiteBalance
			// 
			resources.ApplyResources(this.cbWhiteBalance, "cbWhiteBalance");
			this.cbWhiteBalance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWhiteBalance.FormattingEnabled = true;
			this.cbWhiteBalance.Items.AddRange(new object[] {
            resources.GetString("cbWhiteBalance.Items"),
            resources.GetString("cbWhiteBalance.Items1"),
            resources.GetString("cbWhiteBalance.Items2"),
            resources.GetString("cbWhiteBalance.Items3"),
            resources.GetString("cbWhiteBalance.Items4"),
            resources.GetString("cbWhiteBalance.Items5"),
            resources.GetString("cbWhiteBalance.Items6")});
			this.cbWhiteBalance.Name = "cbWhiteBalance";
			this.cbWhiteBalance.SelectedIndexChanged += new System.EventHandler(this.cbWhiteBalance_SelectedIndexChanged);
			// 
			// labelISO
			// 
			resources.ApplyResources(this.labelISO, "labelISO");
			this.labelISO.Name = "labelISO";
			// 
			// cbISO
			// 
			resources.ApplyResources(this.cbISO, "cbISO");
			this.cbISO.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbISO.FormattingEnabled = true;
			this.cbISO.Items.AddRange(new object[] {
            resources.GetString("cbISO.Items"),
            resources.GetString("cbISO.Items1"),
            resources.GetString("cbISO.Items2"),
            resources.GetString("cbISO.Items3"),
            resources.GetString("cbISO.Items4"),
            resources.GetString("cbISO.Items5"),
            resources.GetString("cbISO.Items6")});
			this.cbISO.Name = "cbISO";
			this.cbISO.SelectedIndexChanged += new System.EventHandler(this.cbISO_SelectedIndexChanged);
			// 
			// labelFocusingZone
			// 
			resources.ApplyResources(this.labelFocusingZone, "labelFocusingZone");
			this.labelFocusingZone.Name = "labelFocusingZone";
			// 
			// cbFocusingZone
			// 
			resources.ApplyResources(this.cbFocusingZone, "cbFocusingZone");
			this.cbFocusingZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFocusingZone.FormattingEnabled = true;
			this.cbFocusingZone.Items.AddRange(new object[] {
            resources.GetString("cbFocusingZone.Items"),
            resources.GetString("cbFocusingZone.Items1"),
            resources.GetString("cbFocusingZone.Items2"),
            resources.GetString("cbFocusingZone.Items3")});
			this.cbFocusingZone.Name = "cbFocusingZone";
			this.cbFocusingZone.SelectedIndexChanged += new System.EventHandler(this.cbFocusingZone_SelectedIndexChanged);
			// 
			// labelFlashMode
			// 
			resources.ApplyResources(this.labelFlashMode, "labelFlashMode");
			this.labelFlashMode.Name = "labelFlashMode";
			// 
			// cbFlashMode
			// 
			resources.ApplyResources(this.cbFlashMode, "cbFlashMode");
			this.cbFlashMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFlashMode.FormattingEnabled = true;
			this.cbFlashMode.Items.AddRange(new object[] {
            resources.GetString("cbFlashMode.Items"),
            resources.GetString("cbFlashMode.Items1"),
            resources.GetString("cbFlashMode.Items2")});
			this.cbFlashMode.Name = "cbFlashMode";
			this.cbFlashMode.SelectedIndexChanged += new System.EventHandler(this.cbFlashMode_SelectedIndexChanged);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.labelCamMode, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelZoom, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelFlashMode, 3, 3);
			this.tableLayoutPanel1.Controls.Add(this.cbFlashMode, 4, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelFocusingZone, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.cbFocusingZone, 4, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelISO, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.cbISO, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelMetType, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelWB, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.cbWhiteBalance, 1, 7);
			this.tableLayoutPanel1.Controls.Add(this.cbMetType, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelResolution, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.cbImageQuality, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.cbResolution, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelImageQuality, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelTv, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.labelAv, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.cbTv, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.cbAv, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.labelExposureComp, 3, 2);
			this.tableLayoutPanel1.Controls.Add(this.cbExpComp, 4, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelFlashComp, 3, 4);
			this.tableLayoutPanel1.Controls.Add(this.cbFlashComp, 4, 4);
			this.tableLayoutPanel1.Controls.Add(this.tbMode, 1, 6);
			this.tableLayoutPanel1.Controls.Add(this.labelRedEye, 3, 6);
			this.tableLayoutPanel1.Controls.Add(this.cbRedEyeCorr, 4, 6);
			this.tableLayoutPanel1.Controls.Add(this.labelFlashPower, 3, 5);
			this.tableLayoutPanel1.Controls.Add(this.cbFlashPower, 4, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// labelCamMode
			// 
			resources.ApplyResources(this.labelCamMode, "labelCamMode");
			this.labelCamMode.Name = "labelCamMode";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.lblZoom, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.tbZoom, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// lblZoom
			// 
			resources.ApplyResources(this.lblZoom, "lblZoom");
			this.lblZoom.Name = "lblZoom";
			// 
			// labelWB
			// 
			resources.ApplyResources(this.labelWB, "labelWB");
			this.labelWB.Name = "labelWB";
			// 
			// labelTv
			// 
			resources.ApplyResources(this.labelTv, "labelTv");
			this.labelTv.Name = "labelTv";
			// 
			// labelAv
			// 
			resources.ApplyResources(this.labelAv, "labelAv");
			this.labelAv.Name = "labelAv";
			// 
			// cbTv
			// 
			resources.ApplyResources(this.cbTv, "cbTv");
			this.cbTv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTv.FormattingEnabled = true;
			this.cbTv.Items.AddRange(new object[] {
            resources.GetString("cbTv.Items"),
            resources.GetString("cbTv.Items1"),
            resources.GetString("cbTv.Items2")});
			this.cbTv.Name = "cbTv";
			this.cbTv.SelectedIndexChanged += new System.EventHandler(this.cbTv_SelectedIndexChanged);
			// 
			// cbAv
			// 
			resources.ApplyResources(this.cbAv, "cbAv");
			this.cbAv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAv.FormattingEnabled = true;
			this.cbAv.Items.AddRange(new object[] {
            resources.GetString("cbAv.Items"),
            resources.GetString("cbAv.Items1"),
            resources.GetString("cbAv.Items2")});
			this.cbAv.Name = "cbAv";
			this.cbAv.SelectedIndexChanged += new System.EventHandler(this.cbAv_SelectedIndexChanged);
			// 
			// labelExposureComp
			// 
			resources.ApplyResources(this.labelExposureComp, "labelExposureComp");
			this.labelExposureComp.Name = "labelExposureComp";
			// 
			// cbExpComp
			// 
			resources.ApplyResources(this.cbExpComp, "cbExpComp");
			this.cbExpComp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbExpComp.FormattingEnabled = true;
			this.cbExpComp.Items.AddRange(new object[] {
            resources.GetString("cbExpComp.Items"),
            resources.GetString("cbExpComp.Items1"),
            resources.GetString("cbExpComp.Items2")});
			this.cbExpComp.Name = "cbExpComp";
			this.cbExpComp.SelectedIndexChanged += new System.EventHandler(this.cbExpComp_SelectedIndexChanged);
			// 
			// labelFlashComp
			// 
			resources.ApplyResources(this.labelFlashComp, "labelFlashComp");
			this.labelFlashComp.Name = "labelFlashComp";
			// 
			// cbFlashComp
			// 
			resources.ApplyResources(this.cbFlashComp, "cbFlashComp");
			this.cbFlashComp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFlashComp.FormattingEnabled = true;
			this.cbFlashComp.Items.AddRange(new object[] {
            resources.GetString("cbFlashComp.Items"),
            resources.GetString("cbFlashComp.Items1"),
            resources.GetString("cbFlashComp.Items2")});
			this.cbFlashComp.Name = "cbFlashComp";
			this.cbFlashComp.SelectedIndexChanged += new System.EventHandler(this.cbFlashComp_SelectedIndexChanged);
			// 
			// tbMode
			// 
			resources.ApplyResources(this.tbMode, "tbMode");
			this.tbMode.Name = "tbMode";
			this.tbMode.ReadOnly = true;
			// 
			// labelRedEye
			// 
			resources.ApplyResources(this.labelRedEye, "labelRedEye");
			this.labelRedEye.Name = "labelRedEye";
			// 
			// cbRedEyeCorr
			// 
			resources.ApplyResources(this.cbRedEyeCorr, "cbRedEyeCorr");
			this.cbRedEyeCorr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRedEyeCorr.FormattingEnabled = true;
			this.cbRedEyeCorr.Name = "cbRedEyeCorr";
			this.cbRedEyeCorr.SelectedIndexChanged += new System.EventHandler(this.cbRedEyeCorr_SelectedIndexChanged);
			// 
			// labelFlashPower
			// 
			resources.ApplyResources(this.labelFlashPower, "labelFlashPower");
			this.labelFlashPower.Name = "labelFlashPower";
			// 
			// cbFlashPower
			// 
			resources.ApplyResources(this.cbFlashPower, "cbFlashPower");
			this.cbFlashPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFlashPower.FormattingEnabled = true;
			this.cbFlashPower.Name = "cbFlashPower";
			this.cbFlashPower.SelectedIndexChanged += new System.EventHandler(this.cbFlashPower_SelectedIndexChanged);
			// 
			// CameraSettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CameraSettingsForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.tbZoom)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label labelZoom;
		private System.Windows.Forms.TrackBar tbZoom;
		private System.Windows.Forms.Label labelMetType;
		private System.Windows.Forms.ComboBox cbMetType;
		private System.Windows.Forms.Label labelResolution;
		private System.Windows.Forms.ComboBox cbResolution;
		private System.Windows.Forms.Label labelImageQuality;
		private System.Windows.Forms.ComboBox cbImageQuality;
	private System.Windows.Forms.ComboBox cbWhiteBalance;
	private System.Windows.Forms.Label labelISO;
	private System.Windows.Forms.ComboBox cbISO;
	private System.Windows.Forms.Label labelFocusingZone;
	private System.Windows.Forms.ComboBox cbFocusingZone;
	private System.Windows.Forms.Label labelFlashMode;
	private System.Windows.Forms.ComboBox cbFlashMode;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	private System.Windows.Forms.Label labelWB;
    private System.Windows.Forms.Label lblZoom;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Label labelTv;
    private System.Windows.Forms.Label labelAv;
    private System.Windows.Forms.ComboBox cbTv;
    private System.Windows.Forms.ComboBox cbAv;
    private System.Windows.Forms.Label labelExposureComp;
    private System.Windows.Forms.Label labelFlashComp;
    private System.Windows.Forms.ComboBox cbExpComp;
    private System.Windows.Forms.ComboBox cbFlashComp;
    private System.Windows.Forms.Label labelCamMode;
    private System.Windows.Forms.TextBox tbMode;
    private System.Windows.Forms.Label labelRedEye;
    private System.Windows.Forms.ComboBox cbRedEyeCorr;
    private System.Windows.Forms.Label labelFlashPower;
    private System.Windows.Forms.ComboBox cbFlashPower;
	}
}
