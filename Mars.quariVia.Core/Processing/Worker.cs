/*
 * Runs a chain of image processors over camera preview frames and captured files. Preview frames
 * arrive through CameraNextFrame, are copied into a ProcessorContext kept as the last result,
 * passed through processors flagged for Preview, and handed to NextFrame subscribers as a fresh
 * clone. ProcessCaptured loads a saved capture twice, runs Capturing processors, optionally the
 * ImageProcessor with a modal form on the UI scheduler, then CapturingPostProcess processors, and
 * gives the context to a capture destination before deleting both files. Both paths take syncRoot,
 * so a capture and a preview frame are never processed at the same time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Runtime.InteropServices;
using ImageProcessorModule;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.Concurrency;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.Processing
{
    public class Worker
    {
        private readonly IAuthorizationService authService;
        private readonly IMessagingService messagingService;
        private readonly IScheduler uiScheduler;
        /// <summary>
        /// Builds the modal form for an ImageProcessor; the form is created, shown and disposed on
        /// the UI thread.
        /// </summary>
        private readonly Func<ImageProcessor, ImageProcessorForm> imageProcessorFormFactory;
        private readonly object syncRoot = new object();
        private readonly Core.Properties.Settings coreSettings = Core.Properties.Settings.Default;
        /// <summary>
        /// Processors run in the order they were added; each one's IsEnabled and Mode flags decide
        /// whether it takes part in a stage.
        /// </summary>
        private readonly List<ProcessorBase> processors = new List<ProcessorBase>();
        /// <summary>
        /// Context of the latest preview frame; its Source and Preview bitmaps belong to this class
        /// and are disposed when the next frame replaces it.
        /// </summary>
        private ProcessorContext lastResult;

        /// <summary>
        /// Starts as a no-op that is never removed, so raising the event needs no null check.
        /// </summary>
        private WorkerResultHandler nextFrame = _ => {};

        public Worker(IAuthorizationService authService,
                      IMessagingService messagingService,
                      IScheduler uiScheduler,
                      Func<ImageProcessor, ImageProcessorForm> imageProcessorFormFactory)
        {
            this.authService = authService;
            this.messagingService = messagingService;
            this.uiScheduler = uiScheduler;
            this.imageProcessorFormFactory = imageProcessorFormFactory;
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        /// <summary>
        /// The event that's raised when next frame is computed
        /// </summary>
        public event WorkerResultHandler NextFrame
        {
            add    { nextFrame += value; }
            remove { nextFrame -= value; }
        }

        /// <summary>
        /// Returns the shared context, not a copy; the next CameraNextFrame call disposes its
        /// bitmaps, so readers must clone anything they keep.
        /// </summary>
        public ProcessorContext LastResult
        {
            get
            {
                lock (syncRoot)
                    return lastResult;
            }
        }

        /// <summary>
        /// Forwards the playing-started notice to every processor, enabled or not, without taking
        /// the lock.
        /// </summary>
        public void CameraPlayingStarted()
        {
            foreach (var p in processors)
                p.CameraPlayingStarted();
        }

        public void CameraNextFrame(Bitmap frame)
        {
            lock (SyncRoot)
            {
                // Null only before the first frame; otherwise the previous bitmaps are disposed
                // before being replaced.
                if (lastResult != null)
                {
                    lastResult.Source.Dispose();
                    lastResult.Preview.Dispose();
                }

                // The incoming frame is cloned so the camera's bitmap is not kept, and Preview is
                // a separate clone so drawing on it does not alter Source.
                var copy = (Bitmap)frame.Clone();

                lastResult = new ProcessorContext
                    {
                        Source = copy,
                        Preview = (Bitmap) copy.Clone()
                    };

                ApplyProcessors(lastResult, ProcessorMode.Preview);
                // Subscribers get their own clone, so disposing lastResult.Preview later does not
                // affect them; handlers run while the lock is still held.
                nextFrame((Bitmap) lastResult.Preview.Clone());
            }
        }

        public void AddProcessor(ProcessorBase processor)
        {
            processors.Add(processor);
        }

        /// <summary>
        /// Keeps enabled processors whose Mode includes mode: one flagged Preview|Capturing runs in
        /// both the preview and capture stages, while one flagged only CapturingPostProcess runs
        /// after the ImageProcessor.
        /// </summary>
        private void ApplyProcessors(ProcessorContext context, ProcessorMode mode)
        {
            processors
                .Where(processor => processor.IsEnabled)
                .Where(processor => processor.Mode.HasFlag(mode))
                .ForEach(p => p.Process(context));
        }

        private CaptureResult ProcessCapturedImageByImageProcessor(ProcessorContext context)
        {
            var mode = (ImageProcessorMode) coreSettings.ProcessingWindowMode;
            // Runs only when image processing is on and either face detection is on or the mode is
            // Simple; with face detection off and a non-Simple mode this returns Success
            // untouched.
            bool processingEnabled = coreSettings.EnableImageProcessing &&
                                     (coreSettings.EnableFaceDetection || mode == ImageProcessorMode.Simple);

            if (processingEnabled)
            {
                using (var imageProcessor = new ImageProcessor(context.Preview) {Mode = mode})
                {
                    if (imageProcessor.NeedManualProcess())
                    {
                        // ScheduleAndWait blocks this thread, still holding syncRoot, until the
                        // dialog closes, so CameraNextFrame calls wait meanwhile.
                        uiScheduler.ScheduleAndWait(() =>
                            {
                                using (ImageProcessorForm form = imageProcessorFormFactory(imageProcessor))
                                {
                                    form.SetAsDefaultPressed += IpFormSetAsDefaultPressed;
                                    form.ShowDialog();
                                }
                            });

                        // Continue goes on; Stop becomes CloseApp and any other result becomes
                        // Fail, ending the capture before post-processing.
                        if (imageProcessor.ProcessingResult != ImageProcessorResult.Continue)
                            return imageProcessor.ProcessingResult == ImageProcessorResult.Stop
                                       ? CaptureResult.CloseApp
                                       : CaptureResult.Fail;
                    }

                    // The replaced Preview stays owned by ProcessCaptured's using block; this
                    // clone is disposed there after the destination has received it, and a null
                    // clone counts as failure.
                    context.Preview = imageProcessor.CloneProcessedImage();
                    if (context.Preview == null)
                    {
                        Log.Warn("ProcessCaptured: context.Preview == null");
                        return CaptureResult.Fail;
                    }
                }
            }

            return CaptureResult.Success;
        }

        /// <summary>
        /// Takes over fileName: it is deleted in every outcome, together with its temporary copy.
        /// </summary>
        public CaptureResult ProcessCaptured(string fileName, ICaptureDestination destination)
        {
            lock (syncRoot)
            {
                try
                {
                    // For example shot.jpg gives shot.prw; loading two files yields two
                    // independent bitmaps for Source and Preview.
                    string previewFileName = Path.ChangeExtension(fileName, ".prw");
                    // File.Copy throws if that .prw file already exists; the exception is not
                    // caught here, but the outer finally still deletes fileName.
                    File.Copy(fileName, previewFileName);
                    try
                    {
                        // Image.FromFile keeps each file locked until its bitmap is disposed, so
                        // these usings end before the finally blocks delete the files.
                        using (var preview = (Bitmap) Image.FromFile(previewFileName))
                        using (var image = (Bitmap) Image.FromFile(fileName))
                        {
                            var context = new ProcessorContext
                                {
                                    Source = image,
                                    Preview = preview,
                                    PropertyItems = image.PropertyItems
                                };
                            // Stage order: Capturing processors, the optional ImageProcessor,
                            // CapturingPostProcess processors, then the destination.
                            ApplyProcessors(context, ProcessorMode.Capturing);
                            if (coreSettings.EnableImageProcessing)
                            {
                                var result = ProcessCapturedImageByImageProcessor(context);
                                // An unsuccessful result returns at once without calling the
                                // destination; both files are still deleted by the finally blocks.
                                if (!result.IsSuccessful())
                                    return result;
                            }
                            ApplyProcessors(context, ProcessorMode.CapturingPostProcess);
                            // The destination must be done with the bitmaps inside Receive: a
                            // replaced Preview is disposed next, and the loaded ones when the
                            // usings end.
                            destination.Receive(context);
                            if (context.Preview != preview)
                                context.Preview.Dispose();
                        }
                    }
                    catch (ExternalException)
                    {
                        // ExternalException, the base of GDI+ errors in System.Drawing, is shown
                        // to the user as an error and turned into Fail; other exceptions propagate
                        // after the files are deleted.
                        messagingService.Error(Resources.LoadFileError);
                        return CaptureResult.Fail;
                    }
                    finally
                    {
                        DeleteFile(previewFileName);
                    }
                }
                finally
                {
                    DeleteFile(fileName);
                }
            }

            return CaptureResult.Success;
        }

        /// <summary>
        /// A failed delete does not throw; it is logged and shown as an error message.
        /// </summary>
        private void DeleteFile(string fileName)
        {
            if (!IOUtils.TryDeleteFile(fileName))
            {
                Log.Warn("Cann't delete file: " + fileName);
                string msg = string.Format(Resources.Common_CannotDeleteFileError, fileName);
                messagingService.Error(msg);
            }
        }

        /// <summary>
        /// Saving settings as default requires admin rights; when RequestAdminRights returns false
        /// nothing is saved.
        /// </summary>
        private void IpFormSetAsDefaultPressed(object sender, ImageProcessorEventArgs e)
        {
            if (authService.RequestAdminRights())
                e.ImageProcessor.SaveSettings();
        }
    }
}
