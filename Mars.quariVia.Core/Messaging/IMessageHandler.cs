/*
 * Operations a message can trigger: switching to TWAIN or compact mode, activating, capturing from
 * a named source, and shutting down.
 */
namespace Mars.quariVia.Core.Messaging
{
    public interface IMessageHandler
    {
        void SetTwainMode();

        void Activate();

        void Capture(string source);

        void Shutdown();

        void SetCompactMode(bool isCompactMode);
    }
}
