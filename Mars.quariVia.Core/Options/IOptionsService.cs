/*
 * Builds and shows the options dialog from pages: pages can be added, excluded by a predicate, or
 * restricted to those matching one; Show returns a bool.
 */
using Mars.Common;
using Mars.Common.Options;

namespace Mars.quariVia.Core.Options
{
    public interface IOptionsService : IService
    {
        void IncludePage(IOptionPage page);
        void ExcludePages(System.Predicate<IOptionPage> predicate);
        void OnlyPages(System.Predicate<IOptionPage> predicate);
        bool Show();
    }
}
