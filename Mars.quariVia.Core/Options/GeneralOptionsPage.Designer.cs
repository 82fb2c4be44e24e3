namespace Mars.quariVia.Core.Options {
    partial class GeneralOptionsPage {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralOptionsPage));
            this.cbHideToTray = new System.Windows.Forms.CheckBox();
            this.cbCloseOnCapture = new System.Windows.Forms.CheckBox();
            this.lCheckForUpdates = new System.Windows.Forms.Label();
            this.cbUpdatesPeriod = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbShowCameraSettingsButton = new System.Windows.Forms.CheckBox();
            this.cbShowUpdateAeAfButton = new System.Windows.Forms.CheckBox();
            this.cbShowCaptureToClipboardButton = new System.Windows.Forms.CheckBox();
            this.cbShowCaptureToFileButton = new System.Windows.Forms.CheckBox();
            this.cbShowCaptureToTwainButton = new System.Windows.Forms.CheckBox();
            this.cbShowProfileButton = new System.Windows.Forms.CheckBox();
            this.cbTouchscreenInterface = new System.Windows.Forms.CheckBox();
            this.cbShowCloseButton = new System.Windows.Forms.CheckBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbHideToTray
            // 
            resources.ApplyResources(this.cbHideToTray, "cbHideToTray");
            this.cbHideToTray.Name = "cbHideToTray";
            this.cbHideToTray.UseVisualStyleBackColor = true;
            // 
            // cbCloseOnCapture
            // 
            resources.ApplyResources(this.cbCloseOnCapture, "cbCloseOnCapture");
            this.cbCloseOnCapture.Name = "cbCloseOnCapture";
            this.cbCloseOnCapture.UseVisualStyleBackColor = true;
            // 
            // lCheckForUpdates
            // 
            resources.ApplyResources(this.lCheckForUpdates, "lCheckForUpdates");
            this.lCheckForUpdates.Name = "lCheckForUpdates";
            // 
            // cbUpdatesPeriod
            // 
            resources.ApplyResources(this.cbUpdatesPeriod, "cbUpdatesPeriod");
            this.cbUpdatesPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUpdatesPeriod.FormattingEnabled = true;
            this.cbUpdatesPeriod.Name = "cbUpdatesPeriod";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cbShowCameraSettingsButton);
            this.groupBox1.Controls.Add(this.cbShowUpdateAeAfButton);
            this.groupBox1.Controls.Add(this.cbShowCaptureToClipboardButton);
            this.groupBox1.Controls.Add(this.cbShowCaptureToFileButton);
            this.groupBox1.Controls.Add(this.cbShowCaptureToTwainButton);
            this.groupBox1.Controls.Add(this.cbShowProfileButton);
            this.groupBox1.Controls.Add(this.cbTouchscreenInterface);
            this.groupBox1.Controls.Add(this.cbShowCloseButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbShowCameraSettingsButton
            // 
            resources.ApplyResources(this.cbShowCameraSettingsButton, "cbShowCameraSettingsButton");
            this.cbShowCameraSettingsButton.Name = "cbShowCameraSettingsButton";
            this.cbShowCameraSettingsButton.UseVisualStyleBackColor = true;
            //
            // cbShowUpdateAeAfButton
            //
            resources.ApplyResources(this.cbShowUpdateAeAfButton, "cbShowUpdateAeAfButton");
            this.cbShowUpdateAeAfButton.Name = "cbShowUpdateAeAfButton";
            this.cbShowUpdateAeAfButton.UseVisualStyleBackColor = true;
            // 
            // cbShowCaptureToClipboardButton
            // 
            resources.ApplyResources(this.cbShowCaptureToClipboardButton, "cbShowCaptureToClipboardButton");
            this.cbShowCaptureToClipboardButton.Name = "cbShowCaptureToClipboardButton";
            this.cbShowCaptureToClipboardButton.UseVisualStyleBackColor = true;
            // 
            // cbShowCaptureToFileButton
            // 
            resources.ApplyResources(this.cbShowCaptureToFileButton, "cbShowCaptureToFileButton");
            this.cbShowCaptureToFileButton.Name = "cbShowCaptureToFileButton";
            this.cbShowCaptureToFileButton.UseVisualStyleBackColor = true;
            // 
            // cbShowCaptureToTwainButton
            // 
            resources.ApplyResources(this.cbShowCaptureToTwainButton, "cbShowCaptureToTwainButton");
            this.cbShowCaptureToTwainButton.Name = "cbShowCaptureToTwainButton";
            this.cbShowCaptureToTwainButton.UseVisualStyleBackColor = true;
            // 
            // cbShowProfileButton
            // 
            resources.ApplyResources(this.cbShowProfileButton, "cbShowProfileButton");
            this.cbShowProfileButton.Name = "cbShowProfileButton";
            this.cbShowProfileButton.UseVisualStyleBackColor = true;
            // 
            // cbTouchscreenInterface
            // 
            resources.ApplyResources(this.cbTouchscreenInterface, "cbTouchscreenInterface");
            this.cbTouchscreenInterface.Name = "cbTouchscreenInterface";
            this.cbTouchscreenInterface.UseVisualStyleBackColor = true;
            // 
            // cbShowCloseButton
            // 
            resources.ApplyResources(this.cbShowCloseButton, "cbShowCloseButton");
            this.cbShowCloseButton.Name = "cbShowCloseButton";
            this.cbShowCloseButton.UseVisualStyleBackColor = true;
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            // 
            // GeneralOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbUpdatesPeriod);
            this.Controls.Add(this.lCheckForUpdates);
            this.Controls.Add(this.cbHideToTray);
            this.Controls.Add(this.cbCloseOnCapture);
            this.Name = "GeneralOptionsPage";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbHideToTray;
        private System.Windows.Forms.CheckBox cbCloseOnCapture;
        private System.Windows.Forms.Label lCheckForUpdates;
        private System.Windows.Forms.ComboBox cbUpdatesPeriod;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbShowCloseButton;
        private System.Windows.Forms.CheckBox cbTouchscreenInterface;
        private System.Windows.Forms.CheckBox cbShowProfileButton;
        private System.Windows.Forms.CheckBox cbShowCaptureToFileButton;
        private System.Windows.Forms.CheckBox cbShowCaptureToTwainButton;
        private System.Windows.Forms.CheckBox cbShowCaptureToClipboardButton;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.CheckBox cbShowCameraSettingsButton;
        private System.Windows.Forms.CheckBox cbShowUpdateAeAfButton;
    }
}
