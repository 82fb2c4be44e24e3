/*
 * Internal dispatcher that routes one received command-line message to its handling.
 */
namespace Mars.quariVia.Core.Messaging
{
    internal interface ICommandLineMessageDispatcher
    {
        void Dispatch(CommandLineMessage message);
    }
}
