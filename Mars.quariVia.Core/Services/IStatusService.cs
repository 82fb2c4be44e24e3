/*
 * Shared service that updates the application's status text.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IStatusService : IService
    {
        void Update(string status);
    }
}
