/*
 * Shared user-messaging service: notices by severity, and dialogs that return a bool answer.
 * InputDialog returns text through an out parameter, and NumberInputDialog takes min and max
 * bounds and passes value by ref.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IMessagingService : IService
    {
        void Info(string message);
        void Error(string message);
        void Warn(string message);
        void Exclamation(string message);
        bool QuestionDialog(string message);
        bool ErrorDialog(string message);
        bool WarnDialog(string message);
        bool InputDialog(string title, string description, out string input);
        bool NumberInputDialog(string title, string description, int minValue, int maxValue, ref int value);
    }
}
