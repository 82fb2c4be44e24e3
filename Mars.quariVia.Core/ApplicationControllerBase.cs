/*
 * Runs the camera image pipeline and reports camera events to the rest of the app as Rx
 * observables. Initialize applies the rotation, face-detection and background-correction settings,
 * then adds the processors to the worker and attaches the worker's NextFrame event. In demo mode
 * it also adds a demo-text processor. Derived classes implement the camera operations and call the
 * protected On* methods, which push values into private subjects for subscribers. The worker field
 * is set by derived classes and must be assigned before Initialize or any rotation method runs,
 * because both use it without a null check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BackgroundCorrection;
using Mars.Common;
using Mars.Common.Logging;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Processors;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Protection;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core
{
    public abstract class ApplicationControllerBase : IApplicationController
    {
        /// <summary>
        /// These subjects are hot, so a subscriber sees only values pushed after it subscribes, and
        /// none of them is completed in this class.
        /// </summary>
        private readonly Subject<Bitmap> nextFrame = new Subject<Bitmap>();
        private readonly Subject<Unit> previewStarted = new Subject<Unit>();
        private readonly Subject<bool> cameraConnected = new Subject<bool>();
        private readonly Subject<Unit> reconnectRequested = new Subject<Unit>();
        private readonly Subject<Unit> imageCaptureRequested = new Subject<Unit>();
        private readonly Subject<Bitmap> imageCaptured = new Subject<Bitmap>();
        private readonly Subject<CaptureResult> captureCompleted = new Subject<CaptureResult>();

        protected readonly RotateProcessor rotateProcessor = new RotateProcessor();
        protected readonly FaceDetectionProcessor faceDetectionProcessor = new FaceDetectionProcessor();
        protected readonly PreviewResizingProcessor previewResizingProcessor = new PreviewResizingProcessor();
        /// <summary>
        /// Starts disabled; ApplyBackgroundProcessingSettings, called from Initialize, sets
        /// IsEnabled from the background-correction settings.
        /// </summary>
        protected readonly BackgroundCorrectionProcessor backgroundCorrectionProcessor = new BackgroundCorrectionProcessor { IsEnabled = false };
        protected readonly FaceDrawingProcessor faceDrawingProcessor = new FaceDrawingProcessor();
        protected readonly DemoTextProcessor demoTextProcessor = new DemoTextProcessor();
        /// <summary>
        /// Nothing in Initialize enables this; it stays off until EnableExposureControl(true) is
        /// called.
        /// </summary>
        protected readonly ExposureControlProcessor exposureControlProcessor = new ExposureControlProcessor { IsEnabled = false };

        /// <summary>
        /// Derived classes assign this; the lock in the rotation methods and the AddProcessor calls
        /// in Initialize dereference it directly.
        /// </summary>
        protected Worker worker;

		public IStatusService StatusService
		{
			get; set;
		}

        public abstract void ConnectCamera(ICameraInfo cameraInfo);

        public abstract string CurrentCameraID { get; }

        public abstract bool IsCameraConnected { get; }

        public abstract void Stop();

        public abstract bool CaptureImage(ICaptureDestination destination);

        public abstract void UpdateAeAf();

        public abstract void Pause();

        public abstract void Resume();

        public Size PreviewFrameSize { get; protected set; }

        /// <summary>
        /// Settings are applied before any processor is registered, so each processor already has
        /// its configured state when it is added to the worker.
        /// </summary>
        public virtual void Initialize()
        {
            ApplyRotationSettings();
            ApplyFaceDetectionSettings();
            ApplyBackgroundProcessingSettings();

            // Replaces any earlier mode with both Preview and Capturing, so rotation affects live
            // frames and captured images alike.
            rotateProcessor.Mode = ProcessorMode.Preview | ProcessorMode.Capturing;

            // Face detection is added after rotation; every rotation change below resets the
            // face-detection result so stale positions are discarded.
            worker.AddProcessor(rotateProcessor);
            worker.AddProcessor(faceDetectionProcessor);
            worker.AddProcessor(previewResizingProcessor);
            worker.AddProcessor(backgroundCorrectionProcessor);
            worker.AddProcessor(faceDrawingProcessor);
            worker.AddProcessor(exposureControlProcessor);

            // The demo-text mode is CapturingPostProcess alone, without the Preview flag.
            if (ProtectionStatus.DemoMode)
            {
                demoTextProcessor.Mode = ProcessorMode.CapturingPostProcess;
                // TxtRes.DemoText is used as a format string, with the product name filling {0}.
                demoTextProcessor.Text = string.Format(TxtRes.DemoText, AppInfo.ProductName);
                worker.AddProcessor(demoTextProcessor);
            }

            // The handler is attached last, after every processor is in place; calling Initialize
            // a second time would register the processors and the handler again.
            worker.NextFrame += WorkerNextFrame;
        }

        public IObservable<Unit> PreviewStarted
        {
            get { return previewStarted; }
        }

        public IObservable<Bitmap> NextPreviewFrame
        {
            get { return nextFrame; }
        }

        public IObservable<Unit> ImageCaptureRequested
        {
            get { return imageCaptureRequested; }
        }

        public IObservable<Bitmap> ImageCaptured
        {
            get { return imageCaptured; }
        }

        public IObservable<CaptureResult> CaptureCompleted
        {
            get { return captureCompleted; }
        }

        public IObservable<bool> CameraConnected
        {
            get { return cameraConnected; }
        }

        public IObservable<Unit> ReconnectRequested
        {
            get { return reconnectRequested; }
        }

        public void ApplyFaceDetectionSettings()
        {
            faceDetectionProcessor.FaceTrackingSpeed = Settings.Default.FaceTrackingSpeed;
            // Detection runs only when image processing, face detection and face tracking are all
            // on, while the frame overlay depends on tracking alone.
            faceDetectionProcessor.IsEnabled = 
                Settings.Default.EnableImageProcessing && Settings.Default.EnableFaceDetection && Settings.Default.EnableFaceTracking;
            faceDrawingProcessor.ShowFaceFrame = Settings.Default.EnableFaceTracking;

            Log.InfoFormat("Using {0} processing.", ImageProcessorModule.Properties.Settings.Default.ImageProcessingType);
        }

        public void EnableExposureControl(bool enable)
        {
            exposureControlProcessor.IsEnabled = enable;
        }

        /// <summary>
        /// Publishes a Bitmap.Clone copy rather than the worker's own frame, so subscribers never
        /// hold the instance the worker passed in.
        /// </summary>
        private void WorkerNextFrame(Bitmap previewFrame)
        {
            OnNextPreviewFrame((Bitmap)previewFrame.Clone());
        }

        protected void OnNextPreviewFrame(Bitmap frame)
        {
            nextFrame.OnNext(frame);
        }

        /// <summary>
        /// Arms the first-frame subscription before publishing true. The "connected to" status and
        /// PreviewStarted therefore follow the first frame that arrives after this call.
        /// </summary>
        protected void OnCameraConnected(string cameraName)
        {
            SubscribeToPreviewStart(cameraName);

            var message = string.Format("{0} {1}", Resources.Status_InitializingCamera, cameraName);
            StatusService.Update(message);

            cameraConnected.OnNext(true);
        }

        private void SubscribeToPreviewStart(string cameraName)
        {
            // Take(1) ends this subscription after one frame, so each connection arms exactly one
            // new preview-start notification.
            nextFrame.Take(1).Subscribe(_ =>
            {
                var message = string.Format("{0} {1}", Resources.Main_ConnectedTo, cameraName);
                StatusService.Update(message);
                OnPreviewStarted();
            });
        }

        protected void OnPreviewStarted()
        {
            previewStarted.OnNext(Unit.Default);
        }

        protected void OnCameraDisconnected()
        {
            OnCameraDisconnected(false, Resources.Status_NoCamera);
        }

        /// <summary>
        /// CameraConnected receives false in every case; ReconnectRequested fires only when
        /// reconnect is true.
        /// </summary>
        protected void OnCameraDisconnected(bool reconnect, string message)
        {
            StatusService.Update(message);
            cameraConnected.OnNext(false);

            if (reconnect)
            {
                reconnectRequested.OnNext(Unit.Default);
            }
        }

        protected void OnImageCaptureRequested()
        {
            imageCaptureRequested.OnNext(Unit.Default);
        }

        /// <summary>
        /// Opens the file with FileShare.ReadWrite so another writer may keep it open, copies it
        /// into memory, then decodes it from there. The published value is a clone because an image
        /// from Image.FromStream depends on its stream, and that stream is disposed when these
        /// using blocks end.
        /// </summary>
        protected void OnImageCaptured(string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var clonedStream = new MemoryStream())
                {
                    fileStream.CopyTo(clonedStream);
                    // CopyTo leaves the position at the end; without rewinding, FromStream would
                    // have no data to read.
                    clonedStream.Position = 0;

                    using (var img = Image.FromStream(clonedStream))
                    {
                        imageCaptured.OnNext((Bitmap)img.Clone());
                    }
                }
            }
        }

        protected void OnCaptureCompleted(CaptureResult result)
        {
            captureCompleted.OnNext(result);
        }

        /// <summary>
        /// Holds worker.SyncRoot while the face result is reset and the rotation from
        /// Settings.Default.Rotation is applied.
        /// </summary>
        public void ApplyRotationSettings()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateFlip = Settings.Default.Rotation;
            }
        }

        /// <summary>
        /// After rotating, writes the new RotateFlip back to Settings.Default.Rotation, so a later
        /// ApplyRotationSettings restores the same orientation.
        /// </summary>
        public void RotateLeft()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateLeft();
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        public void RotateRight()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateRight();
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        public void RotationReset()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.ResetRotation();
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        /// <summary>
        /// All changes run inside the processor's DoSynchronized call. ProcessPreview sets or
        /// clears only the Preview flag of Mode, leaving any other flags as they were.
        /// </summary>
        public void ApplyBackgroundProcessingSettings()
        {
            backgroundCorrectionProcessor.DoSynchronized(() =>
            {
                var settings = BackgroundCorrection.Properties.Settings.Default;

                backgroundCorrectionProcessor.IsEnabled = settings.Enabled;
                backgroundCorrectionProcessor.CorrectionMode = settings.Mode;
                backgroundCorrectionProcessor.CorrectionPreset = CorrectionPreset.FindByName(settings.Preset);

                if (settings.ProcessPreview)
                {
                    backgroundCorrectionProcessor.Mode |= ProcessorMode.Preview;
                }
                else
                {
                    backgroundCorrectionProcessor.Mode &= ~ProcessorMode.Preview;
                }
            });
        }
    }
}
