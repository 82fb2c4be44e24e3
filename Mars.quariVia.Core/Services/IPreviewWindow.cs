/*
 * Shared preview window that shows bitmaps, can be hidden, and publishes its visibility as an
 * observable.
 */
using System;
using System.Drawing;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IPreviewWindow : IService
    {
        void SetVisible(bool visible);
        IObservable<bool> IsVisible { get; }
        void ShowImage(Bitmap frame);
    }
}
