/*
 * Shared-service contract with a single call that selects a camera.
 */
using Mars.Common;

namespace Mars.quariVia.Core
{
    public interface ICameraSelector : IService
    {
        void SelectCamera();
    }
}
