/*
 * Shared service that shows the time-lapse capture window.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Tlc
{
    [ServiceMeta(Shared = true)]
    public interface ITimeLapseCaptureUI : IService
    {
        void Show();
    }
}
