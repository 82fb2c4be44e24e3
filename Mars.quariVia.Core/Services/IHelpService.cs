/*
 * Shows help content, and creates or sends error reports.
 */
using Mars.Common;
using Mars.Common.Exceptions;

namespace Mars.quariVia.Core.Services
{
    public interface IHelpService : IService
    {
        void ShowHelpContent();
        void SendErrorReport();
        ErrorReport CreateErrorReport();
    }
}
