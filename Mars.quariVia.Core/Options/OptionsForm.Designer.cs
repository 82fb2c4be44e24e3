namespace Mars.quariVia.Core.Options {
    partial class OptionsForm {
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

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary> 
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalOptionsPage = new GeneralOptionsPage();
            this.tpSaveFile = new System.Windows.Forms.TabPage();
            this.fileOptionsPage = new FileOptionsPage();
            this.tpProcessing = new System.Windows.Forms.TabPage();
            this.processingOptionsPage = new ProcessingOptionsPage();
            this.tpLanguage = new System.Windows.Forms.TabPage();
            this.languageOptionsPage = new LanguageOptionsPage();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpSaveFile.SuspendLayout();
            this.tpProcessing.SuspendLayout();
            this.tpLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpSaveFile);
            this.tabControl.Controls.Add(this.tpProcessing);
            this.tabControl.Controls.Add(this.tpLanguage);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalOptionsPage);
            resources.ApplyResources(this.tpGeneral, "tpGeneral");
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalOptionsPage
            // 
            resources.ApplyResources(this.generalOptionsPage, "generalOptionsPage");
            this.generalOptionsPage.Name = "generalOptionsPage";
            // 
            // tpSaveFile
            // 
            this.tpSaveFile.Controls.Add(this.fileOptionsPage);
            resources.ApplyResources(this.tpSaveFile, "tpSaveFile");
            this.tpSaveFile.Name = "tpSaveFile";
            this.tpSaveFile.UseVisualStyleBackColor = true;
            // 
            // fileOptionsPage
            // 
            resources.ApplyResources(this.fileOptionsPage, "fileOptionsPage");
            this.fileOptionsPage.Name = "fileOptionsPage";
            // 
            // tpProcessing
            // 
            this.tpProcessing.Controls.Add(this.processingOptionsPage);
            resources.ApplyResources(this.tpProcessing, "tpProcessing");
            this.tpProcessing.Name = "tpProcessing";
            this.tpProcessing.UseVisualStyleBackColor = true;
            // 
            // processingOptionsPage
            // 
            resources.ApplyResources(this.processingOptionsPage, "processingOptionsPage");
            this.processingOptionsPage.Name = "processingOptionsPage";
            // 
            // tpLanguage
            // 
            this.tpLanguage.Controls.Add(this.languageOptionsPage);
            resources.ApplyResources(this.tpLanguage, "tpLanguage");
            this.tpLanguage.Name = "tpLanguage";
            this.tpLanguage.UseVisualStyleBackColor = true;
            // 
            // languageOptionsPage
            // 
            resources.ApplyResources(this.languageOptionsPage, "languageOptionsPage");
            this.languageOptionsPage.Name = "languageOptionsPage";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormLoad);
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpSaveFile.ResumeLayout(false);
            this.tpProcessing.ResumeLayout(false);
            this.tpLanguage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpSaveFile;
        private FileOptionsPage fileOptionsPage;
        private System.Windows.Forms.TabPage tpProcessing;
        private ProcessingOptionsPage processingOptionsPage;
        private System.Windows.Forms.TabPage tpLanguage;
        private LanguageOptionsPage languageOptionsPage;
        private System.Windows.Forms.TabPage tpGeneral;
        private GeneralOptionsPage generalOptionsPage;
    }
}
