/*
 * Message type that wraps command-line parameters for sending to the pipe server.
 */
using Mars.quariVia.Core.CommandLine;

namespace Mars.quariVia.Core.Messaging
{
    class CommandLineMessage
    {
        public CommandLineParameters CmdLine { get; set; }
    }
}
