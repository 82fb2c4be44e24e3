/*
 * Service with a single call that shows the About information.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    public interface IAboutService : IService
    {
        void Show();
    }
}
