/*
 * Outcome of a capture; Worker returns CloseApp when the image processor reports Stop.
 */
namespace Mars.quariVia.Core.Processing
{
    public enum CaptureResult
    {
        Success = 0,
        Fail = 1,
        CloseApp = 2,
    }
}
