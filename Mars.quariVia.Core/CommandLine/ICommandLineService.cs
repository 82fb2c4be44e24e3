/*
 * Exposes the parsed command-line parameters, of a type with a parameterless constructor, together
 * with the raw command-line string.
 */
using Mars.Common;
using Mars.Common.Messaging;
using Mars.Common.Tools;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core.CommandLine
{
    public interface ICommandLineService<out TParameters>
        where TParameters : new()
    {
        TParameters Parameters { get; }
        string CommandLine { get; }
    }
}
