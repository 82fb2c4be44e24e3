/*
 * Internal contract for objects that accept a DrawOverlay instance.
 */
using Mars.Common.Controls;

namespace Mars.quariVia.Core.Overlay
{
    internal interface IHasOverlay
    {
        void SetOverlay(DrawOverlay overlay);
    }
}
