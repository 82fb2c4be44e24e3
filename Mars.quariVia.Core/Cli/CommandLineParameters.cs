/*
 * Adds console-mode options to the shared command-line parameters: capture and process flags, a
 * source, a mask and a save-as name.
 */
namespace Mars.quariVia.Core.Cli
{
    public class CommandLineParameters : CommandLine.CommandLineParameters
    {
        public bool Capture
        {
            get; set;
        }

        public bool Process
        {
            get; set;
        }

        public string Source
        {
            get; set;
        }

        public string Mask
        {
            get; set;
        }

        public string SaveAs
        {
            get; set;
        }
    }
}   
