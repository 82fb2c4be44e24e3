using System.ComponentModel;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Options.Pages {
  partial class ExternalToolsOptionsPage {
    private IContainer components;
    private Label lblCaption;
    private Label label1;
    private ListBox lstTools;
    private Button btnAdd;
    private Button btnDelete;
    private Label lblTitle;
    private Label lblArguments;
    private Label lblCommand;
    private Label lblDirectory;
    private TextBox txtTitle;
    private TextBox txtCommand;
    private TextBox txtArguments;
    private TextBox txtDirectory;
    private Button btnBrowseForCommand;
    private Button btnBrowseForDirectory;
    private OpenFileDialog dlgBrowseForCommand;
    private FolderBrowserDialog dlgBrowseForDirectory;
    private ToolTip toolTip;
    private CheckBox chkExecuteAfterProcessing;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new Container();
      var resources = new ComponentResourceManager(typeof(ExternalToolsOptionsPage));
      this.lblCaption = new Label();
      this.label1 = new Label();
      this.lstTools = new ListBox();
      this.btnAdd = new Button();
      this.btnDelete = new Button();
      this.lblTitle = new Label();
      this.lblArguments = new Label();
      this.lblCommand = new Label();
      this.lblDirectory = new Label();
      this.txtTitle = new TextBox();
      this.txtCommand = new TextBox();
      this.txtArguments = new TextBox();
      this.txtDirectory = new TextBox();
      this.btnBrowseForCommand = new Button();
      this.btnBrowseForDirectory = new Button();
      this.dlgBrowseForCommand = new OpenFileDialog();
      this.dlgBrowseForDirectory = new FolderBrowserDialog();
      this.toolTip = new ToolTip(this.components);
      this.chkExecuteAfterProcessing = new CheckBox();
      this.SuspendLayout();
      // 
      // lblCaption
      // 
      resources.ApplyResources(this.lblCaption, "lblCaption");
      this.lblCaption.Name = "lblCaption";
      this.toolTip.SetToolTip(this.lblCaption, resources.GetString("lblCaption.ToolTip"));
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
      // 
      // lstTools
      // 
      resources.ApplyResources(this.lstTools, "lstTools");
      this.lstTools.FormattingEnabled = true;
      this.lstTools.Name = "lstTools";
      this.toolTip.SetToolTip(this.lstTools, resources.GetString("lstTools.ToolTip"));
      this.lstTools.SelectedIndexChanged += this.lstTools_SelectedIndexChanged;
      // 
      // btnAdd
      // 
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.Name = "btnAdd";
      this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += this.btnAdd_Click;
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.toolTip.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += this.btnDelete_Click;
      // 
      // lblTitle
      // 
      resources.ApplyResources(this.lblTitle, "lblTitle");
      this.lblTitle.Name = "lblTitle";
      this.toolTip.SetToolTip(this.lblTitle, resources.GetString("lblTitle.ToolTip"));
      // 
      // lblArguments
      // 
      resources.ApplyResources(this.lblArguments, "lblArguments");
      this.lblArguments.Name = "lblArguments";
      this.toolTip.SetToolTip(this.lblArguments, resources.GetString("lblArguments.ToolTip"));
      // 
      // lblCommand
      // 
      resources.ApplyResources(this.lblCommand, "lblCommand");
      this.lblCommand.Name = "lblCommand";
      this.toolTip.SetToolTip(this.lblCommand, resources.GetString("lblCommand.ToolTip"));
      // 
      // lblDirectory
      // 
      resources.ApplyResources(this.lblDirectory, "lblDirectory");
      this.lblDirectory.Name = "lblDirectory";
      this.toolTip.SetToolTip(this.lblDirectory, resources.GetString("lblDirectory.ToolTip"));
      // 
      // txtTitle
      // 
      resources.ApplyResources(this.txtTitle, "txtTitle");
      this.txtTitle.Name = "txtTitle";
      this.toolTip.SetToolTip(this.txtTitle, resources.GetString("txtTitle.ToolTip"));
      this.txtTitle.TextChanged += this.txtTitle_TextChanged;
      // 
      // txtCommand
      // 
      resources.ApplyResources(this.txtCommand, "txtCommand");
      this.txtCommand.Name = "txtCommand";
      this.toolTip.SetToolTip(this.txtCommand, resources.GetString("txtCommand.ToolTip"));
      // 
      // txtArguments
      // 
      resources.ApplyResources(this.txtArguments, "txtArguments");
      this.txtArguments.Name = "txtArguments";
      this.toolTip.SetToolTip(this.txtArguments, resources.GetString("txtArguments.ToolTip"));
      // 
      // txtDirectory
      // 
      resources.ApplyResources(this.txtDirectory, "txtDirectory");
      this.txtDirectory.Name = "txtDirectory";
      this.toolTip.SetToolTip(this.txtDirectory, resources.GetString("txtDirectory.ToolTip"));
      // 
      // btnBrowseForCommand
      // 
      resources.ApplyResources(this.btnBrowseForCommand, "btnBrowseForCommand");
      this.btnBrowseForCommand.Name = "btnBrowseForCommand";
      this.toolTip.SetToolTip(this.btnBrowseForCommand, resources.GetString("btnBrowseForCommand.ToolTip"));
      this.btnBrowseForCommand.UseVisualStyleBackColor = true;
      this.btnBrowseForCommand.Click += this.btnBrowseForCommand_Click;
      // 
      // btnBrowseForDirectory
      // 
      resources.ApplyResources(this.btnBrowseForDirectory, "btnBrowseForDirectory");
      this.btnBrowseForDirectory.Name = "btnBrowseForDirectory";
      this.toolTip.SetToolTip(this.btnBrowseForDirectory, resources.GetString("btnBrowseForDirectory.ToolTip"));
      this.btnBrowseForDirectory.UseVisualStyleBackColor = true;
      this.btnBrowseForDirectory.Click += this.btnBrowseForDirectory_Click;
      // 
      // dlgBrowseForCommand
      // 
      resources.ApplyResources(this.dlgBrowseForCommand, "dlgBrowseForCommand");
      // 
      // dlgBrowseForDirectory
      // 
      resources.ApplyResources(this.dlgBrowseForDirectory, "dlgBrowseForDirectory");
      // 
      // toolTip
      // 
      this.toolTip.IsBalloon = true;
      // 
      // chkExecuteAfterProcessing
      // 
      resources.ApplyResources(this.chkExecuteAfterProcessing, "chkExecuteAfterProcessing");
      this.chkExecuteAfterProcessing.Name = "chkExecuteAfterProcessing";
      this.toolTip.SetToolTip(this.chkExecuteAfterProcessing, resources.GetString("chkExecuteAfterProcessing.ToolTip"));
      this.chkExecuteAfterProcessing.UseVisualStyleBackColor = true;
      this.chkExecuteAfterProcessing.CheckedChanged += this.chkExecuteAfterProcessing_CheckedChanged;
      // 
      // ExternalToolsOptionsPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.chkExecuteAfterProcessing);
      this.Controls.Add(this.btnBrowseForDirectory);
      this.Controls.Add(this.btnBrowseForCommand);
      this.Controls.Add(this.txtDirectory);
      this.Controls.Add(this.txtArguments);
      this.Controls.Add(this.txtCommand);
      this.Controls.Add(this.txtTitle);
      this.Controls.Add(this.lblDirectory);
      this.Controls.Add(this.lblCommand);
      this.Controls.Add(this.lblArguments);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.lstTools);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblCaption);
      this.Name = "ExternalToolsOptionsPage";
      this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
