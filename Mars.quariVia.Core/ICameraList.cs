/*
 * Lists available cameras as a read-only snapshot and signals through observables when a camera is
 * found or ready.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;

namespace Mars.quariVia.Core
{
    public interface ICameraList
    {
        ReadOnlyCollection<ICameraInfo> Get();

        IObservable<bool> CameraFound { get; }

        IObservable<Unit> CameraReady { get; }
    }
}
