/*
 * Connects, or reconnects, the image source that feeds the application.
 */
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core
{
    public interface IImageSourceConnector
    {
        void Connect();
        
        void Reconnect();
    }
}
