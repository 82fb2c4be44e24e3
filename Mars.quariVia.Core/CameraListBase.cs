/*
 * Base for camera lists: derived classes enumerate cameras in Get and push CameraFound and
 * CameraReady through the protected subjects. Outside code sees those subjects only as
 * observables.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Subjects;

namespace Mars.quariVia.Core
{
    public abstract class CameraListBase : ICameraList
    {
        public abstract ReadOnlyCollection<ICameraInfo> Get();

        public IObservable<bool> CameraFound
        {
            get { return cameraFound; }
        }

        public IObservable<Unit> CameraReady
        {
            get { return cameraReady; }
        }

        /// <summary>
        /// Hot subjects, so values pushed before a subscription are not replayed.
        /// </summary>
        protected readonly Subject<bool> cameraFound = new Subject<bool>();
        protected readonly Subject<Unit> cameraReady = new Subject<Unit>();
    }
}
