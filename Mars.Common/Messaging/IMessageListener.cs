namespace Mars.Common.Messaging
{
    /// <summary>
    /// Something that listens for messages from other processes between <see cref="Start"/> and <see cref="Stop"/>.
    /// </summary>
    public interface IMessageListener
    {
        void Start();

        void Stop();
    }
}
