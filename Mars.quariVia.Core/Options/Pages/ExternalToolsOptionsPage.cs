/*
 * Lets the user edit a list of external tools on an options page. LoadFromSettings fills the list
 * box with editable copies of the service's tools. The edit fields are bound to whichever copy is
 * selected, and SaveToSettings hands the whole list back to the service. The selectedTool field
 * records the item currently bound, so change events fired while the selection switches are
 * ignored. Title edits and the post-processing flag refresh the list text through a deferred
 * redraw.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Mars.Common.Expressions;
using Mars.Common.Options;
using Mars.Common.Tools;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.Options.Pages {
  public partial class ExternalToolsOptionsPage : UserControl, IOptionPage {
    /// <summary>
    /// Copies a tool, so edits on the page change only the copy until SaveToSettings passes the
    /// list to the service.
    /// </summary>
    [DebuggerDisplay("{TitleForEdit}")]
    public class ExternalToolAdapter : ExternalTool {

      public ExternalToolAdapter(ExternalTool tool) {
        Title = tool.Title;
        Command = tool.Command;
        Arguments = tool.Arguments;
        Directory = tool.Directory;
        ExecuteAfterProcessing = tool.ExecuteAfterProcessing;
      }

      /// <summary>
      /// Text the list box shows: the title plus a suffix when the tool runs after processing, for
      /// example "Viewer" followed by the PostProcessingToolTitleSuffix resource. ScriptIgnore
      /// keeps it out of JavaScriptSerializer output.
      /// </summary>
      [ScriptIgnore]
      public string TitleForEdit {
        get {
          var result = Title;
          if (ExecuteAfterProcessing) {
            result += Resources.PostProcessingToolTitleSuffix;
          }
          return result;
        }
      }
    }

    /// <summary>
    /// The item the edit controls are bound to, or null when nothing is selected; it lags behind
    /// lstTools.SelectedItem while ShowSelectedItem switches items.
    /// </summary>
    private ExternalTool selectedTool;
    private readonly IExternalToolsService externalToolsService;

    public ExternalToolsOptionsPage() {
      InitializeComponent();

      // The arguments tooltip names the same macro that a new ExternalTool uses as its default
      // arguments.
      var argumentsTooltip = String.Format(Resources.AvailableMacros, ExternalTool.ImageListMacro);
      toolTip.SetToolTip(txtArguments, argumentsTooltip);

      // The list is still empty here, so this disables every field and the browse and delete
      // buttons until a tool is selected.
      ShowSelectedItem();
      UpdateListBoxDisplayMember();
    }

    /// <summary>
    /// Only this constructor sets the service, and LoadFromSettings and SaveToSettings both need
    /// it.
    /// </summary>
    public ExternalToolsOptionsPage(IExternalToolsService externalToolsService) 
      : this() {
      this.externalToolsService = externalToolsService;
    }

    public string Caption {
      get { return lblCaption.Text; }
    }

    public Control Control {
      get { return this; }
    }

    public int Index {
      get { return 15; }
    }

    public void LoadFromSettings() {
      lstTools.Items.Clear();
      lstTools.Items.AddRange(
        externalToolsService.Tools.Select(x => new ExternalToolAdapter(x)).ToObjectArray());
    }

    public void SaveToSettings() {
      // Every item is an ExternalToolAdapter and so an ExternalTool, which makes the cast hold for
      // the whole list, including items added with btnAdd.
      var tools = lstTools.Items.Cast<ExternalTool>();
      externalToolsService.SaveTools(tools);
    }

    public void Reset() {
    }

    public string ErrorText {
      get { return string.Empty; }
    }

    public string ApplyAfterRestartText {
      get { return string.Empty; }
    }

    private void btnBrowseForCommand_Click(object sender, EventArgs e) {
      if (dlgBrowseForCommand.ShowDialog() == DialogResult.OK) {
        txtCommand.Text = dlgBrowseForCommand.FileName;
      }
    }

    private void btnBrowseForDirectory_Click(object sender, EventArgs e) {
      if (dlgBrowseForDirectory.ShowDialog() == DialogResult.OK) {
        txtDirectory.Text = dlgBrowseForDirectory.SelectedPath;
      }
    }

    private void lstTools_SelectedIndexChanged(object sender, EventArgs e) {
      ShowSelectedItem();
    }

    private void btnAdd_Click(object sender, EventArgs e) {
      // A new ExternalTool starts with its arguments set to the image-list macro; selecting the
      // item raises SelectedIndexChanged, which binds the fields to it.
      var item = new ExternalToolAdapter(new ExternalTool { Title = Resources.NewExternalToolName });
      lstTools.Items.Add(item);
      lstTools.SelectedItem = item;
    }

    private void btnDelete_Click(object sender, EventArgs e) {
      // The button is enabled only while a tool is selected, so selectedTool is the bound item
      // here.
      lstTools.Items.Remove(selectedTool);
    }

    private void txtTitle_TextChanged(object sender, EventArgs e) {
      // Clearing the fields during a selection switch sets Text to empty while selectedTool still
      // holds the old item; this check keeps that empty text from overwriting the old title.
      if (selectedTool != lstTools.SelectedItem) { return; }
      selectedTool.Title = txtTitle.Text;
      RedrawItemsTitles();
    }

    private void chkExecuteAfterProcessing_CheckedChanged(object sender, EventArgs e) {
      if (selectedTool != lstTools.SelectedItem) { return; }
      // Checking the box on one tool clears the flag on every other tool in the list, and the
      // redraw then drops the suffix from their titles.
      if (chkExecuteAfterProcessing.Checked) {
        var otherToolsWithExecuteAfterProcessingOption =
          lstTools.Items.Cast<ExternalTool>().Where(x => x != selectedTool);
        otherToolsWithExecuteAfterProcessingOption.ForEach(x => x.ExecuteAfterProcessing = false);
      }

      RedrawItemsTitles();
    }

    private void ShowSelectedItem() {
      var item = lstTools.SelectedItem as ExternalTool;
      if (item == null) {
        ClearBoundControls();
        btnBrowseForCommand.Enabled = false;
        btnBrowseForDirectory.Enabled = false;
        btnDelete.Enabled = false;
        selectedTool = null;
        return;
      }

      // Reselecting the bound item keeps its existing bindings instead of rebinding them.
      if(item == selectedTool) { return; }

      // Old bindings are removed before binding to the new item, so later edits do not reach the
      // previous tool.
      ClearBoundControls();
      txtTitle.AddBinding(_ => _.Text, item, x => x.Title);
      txtCommand.AddBinding(_ => _.Text, item, x => x.Command);
      txtArguments.AddBinding(_ => _.Text, item, x => x.Arguments);
      txtDirectory.AddBinding(_ => _.Text, item, x => x.Directory);
      chkExecuteAfterProcessing.AddBinding(_ => _.Checked, item, x => x.ExecuteAfterProcessing);

      txtTitle.Enabled = true;
      txtCommand.Enabled = true;
      btnBrowseForCommand.Enabled = true;
      txtArguments.Enabled = true;
      txtDirectory.Enabled = true;
      btnBrowseForDirectory.Enabled = true;
      chkExecuteAfterProcessing.Enabled = true;
      btnDelete.Enabled = true;

      // Set last, so change events fired by the clearing above still see the previous item and are
      // ignored.
      selectedTool = item;
    }

    private void ClearBoundControls() {
      ClearTextBox(txtTitle);
      ClearTextBox(txtCommand);
      ClearTextBox(txtArguments);
      ClearTextBox(txtDirectory);
      ClearCheckBox(chkExecuteAfterProcessing);
    }

    private static void ClearCheckBox(CheckBox checkBox) {
      checkBox.RemoveBinding(_ => _.Checked);
      checkBox.Checked = false;
      checkBox.Enabled = false;
    }

    private static void ClearTextBox(TextBox textBox) {
      textBox.RemoveBinding(_ => _.Text);
      textBox.Text = "";
      textBox.Enabled = false;
    }

    private void UpdateListBoxDisplayMember() {
      // The display member name comes from a lambda on TitleForEdit rather than from a string
      // literal.
      Expression<Func<ExternalToolAdapter, string>> expression = x => x.TitleForEdit;
      lstTools.DisplayMember = expression.GetNameFor();
    }

    private void RedrawItemsTitles() {
      Action action = () => {
        // Resetting DisplayMember to empty and back makes the list box read TitleForEdit again for
        // every item; BeginInvoke runs this after the current event handler returns.
        lstTools.DisplayMember = "";
        UpdateListBoxDisplayMember();
      };
      BeginInvoke(action);
    }
  }
}
