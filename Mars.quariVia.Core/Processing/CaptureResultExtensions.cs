/*
 * True only for CaptureResult.Success; every other result counts as failure.
 */
namespace Mars.quariVia.Core.Processing
{
    public static class CaptureResultExtensions
    {
        public static bool IsSuccessful(this CaptureResult result)
        {
            return result == CaptureResult.Success;
        }
    }
}
