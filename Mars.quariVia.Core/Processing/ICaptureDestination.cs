/*
 * Receives the ProcessorContext once capture processing is done; Worker disposes a replaced
 * Preview right after Receive returns.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Processing
{
    [ServiceMeta(RegisterSelf = true)]
    public interface ICaptureDestination : IService
    {
        void Receive(ProcessorContext context);
    }
}
