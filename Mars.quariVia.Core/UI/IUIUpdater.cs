/*
 * Single call that refreshes the user interface.
 */
namespace Mars.quariVia.Core.UI
{
    public interface IUIUpdater
    {
        void UpdateInterface();
    }
}
