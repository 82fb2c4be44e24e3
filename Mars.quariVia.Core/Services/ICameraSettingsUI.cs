/*
 * Shared camera-settings window that can be shown, closed, locked or hidden, and publishes its
 * visibility as an observable.
 */
using System;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface ICameraSettingsUI : IService
    {
        IObservable<bool> FormVisible { get; }
        void Show();
        void Close();
        void SetLocked(bool locked);
        void SetVisible(bool visible);
    }
}
