/*
 * Checks whether a HotKey is acceptable, returning a bool.
 */
using Mars.Common;
using Mars.Common.Controls;

namespace Mars.quariVia.Core.UI.HotKeys
{
    public interface IHotKeyValidator : IService
    {
        bool Validate(HotKey hotKey);
    }
}
