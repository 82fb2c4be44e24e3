/*
 * Checks for application updates, taking a checkDate flag.
 */
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    public interface IUpdaterService : IService
    {
        void CheckUpdate(bool checkDate);
    }
}
