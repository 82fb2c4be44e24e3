/*
 * Controls the camera for the rest of the application: connecting by camera info, starting,
 * pausing, resuming and stopping preview, capturing to a destination, and applying rotation,
 * face-detection and background-processing settings. Preview frames, preview start, capture
 * outcomes, connection changes, reconnect and capture requests are published as Rx observables, so
 * consumers subscribe instead of polling. Capture outcomes are CaptureResult values, which include
 * CloseApp besides Success and Fail.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reactive;
using System.Reactive.Linq;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core
{
    public interface IApplicationController
    {
        void ConnectCamera(ICameraInfo cameraInfo);

        string CurrentCameraID { get; }
        bool IsCameraConnected { get; }
        Size PreviewFrameSize { get; }

        void Initialize();

        void EnableExposureControl(bool enable);

        void Stop();

        bool CaptureImage(ICaptureDestination destination);

        IObservable<Bitmap> NextPreviewFrame { get; }

        IObservable<Unit> PreviewStarted { get; }

        IObservable<CaptureResult> CaptureCompleted { get; }

        IObservable<bool> CameraConnected { get; }

        IObservable<Unit> ReconnectRequested { get; }
        
        IObservable<Unit> ImageCaptureRequested { get; }
        
        IObservable<Bitmap> ImageCaptured { get; }

        void ApplyFaceDetectionSettings();

        void ApplyRotationSettings();

        void RotateLeft();

        void RotateRight();

        void RotationReset();

        void UpdateAeAf();

        void Pause();

        void Resume();

        void ApplyBackgroundProcessingSettings();
    }
}
