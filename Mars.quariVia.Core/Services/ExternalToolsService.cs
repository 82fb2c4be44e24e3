/*
 * Stores the list of external tools as JSON in the core settings and starts a tool with a list of
 * image files. Tools reads and deserializes the settings on every access, and SaveTools writes the
 * whole list back. Execute puts the quoted file names in place of the tool's image-list macro in
 * its arguments. ExecutePostProcess runs every tool marked to run after processing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Script.Serialization;
using Mars.Common.Logging;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Services
{
  /// <summary>
  /// Keeps the user's external tools in the settings and starts them on image files.
  /// </summary>
  internal class ExternalToolsService : IExternalToolsService
  {
    private readonly IMessagingService messagingService;

    public ExternalToolsService(IMessagingService messagingService)
    {
      this.messagingService = messagingService;
    }

    #region Tools

    public IEnumerable<ExternalTool> Tools
    {
      get
      {
        var text = Settings.Default.ExternalTools;
        // When no tools have been saved yet, the result is an empty list rather than null.
        if (string.IsNullOrEmpty(text))
          return new List<ExternalTool>();
        return new JavaScriptSerializer().Deserialize<List<ExternalTool>>(text);
      }
    }

    public void SaveTools(IEnumerable<ExternalTool> tools)
    {
      // The sequence is made into a list first, so the JSON text is the same list form that Tools
      // deserializes.
      Settings.Default.ExternalTools = new JavaScriptSerializer().Serialize(tools.ToList());
      Settings.Default.Save();
    }

    #endregion

    #region Execution

    public void Execute(ExternalTool tool, string[] files)
    {
      // Each name is put in double quotes and the names are joined with spaces. For example, "a
      // b.jpg" and "c.jpg" give "a b.jpg" "c.jpg".
      var imageList = string.Join(" ", files.Select(f => "\"" + f + "\""));
      // Null arguments are treated as empty. Only the macro is replaced; the rest of the argument
      // text is passed as it is.
      var startInfo = new ProcessStartInfo(tool.Command, (tool.Arguments ?? "").Replace(ExternalTool.ImageListMacro, imageList));
      if (!string.IsNullOrEmpty(tool.Directory))
        startInfo.WorkingDirectory = tool.Directory;

      try
      {
        Process.Start(startInfo);
      }
      catch (Exception e)
      {
        Log.ErrorFormat("External tool '{0}' ({1} {2}) failed to start: {3}", tool.Title, startInfo.FileName, startInfo.Arguments, e);
        messagingService.Error(string.Format("Cannot run the external tool \"{0}\":\n{1}", tool.Title, e.Message));
      }
    }

    public void ExecutePostProcess(string[] files)
    {
      // Each matching tool is started with the same file list, one after another, and a failing
      // tool does not stop the others.
      foreach (var tool in Tools.Where(t => t.ExecuteAfterProcessing))
        Execute(tool, files);
    }

    #endregion
  }
}
