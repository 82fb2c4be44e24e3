/*
 * Messenger service that tells whether this process is a secondary instance, sends command-line
 * parameters, and requests a CLI-mode answer.
 */
using Mars.Common;
using Mars.Common.Messaging;
using Mars.quariVia.Core.CommandLine;

namespace Mars.quariVia.Core.Messaging
{
    public interface IQuariviaMessenger : IMessageListener, IService
    {
        bool IsSecondaryInstance();
        void SendCommandLine(CommandLineParameters cmdLine);
        bool RequestIsCli();
    }
}
