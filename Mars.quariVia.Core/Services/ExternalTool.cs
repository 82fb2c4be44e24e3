/*
 * Holds the settings of one external tool; a new tool's arguments start as the image-list macro
 * placeholder.
 */
namespace Mars.quariVia.Core.Services {
  public class ExternalTool {
    public const string ImageListMacro = "$(ImageList)";
    public string Title { get; set; }
    public string Command { get; set; }
    public string Arguments { get; set; }
    public string Directory { get; set; }
    public bool ExecuteAfterProcessing { get; set; }

    public ExternalTool() {
      Arguments = ImageListMacro;
    }
  }
}
