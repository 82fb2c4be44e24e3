/*
 * Runs face detection on a background worker every FaceTrackingSpeed-th frame and publishes the
 * latest result to each frame's context. Process takes the shared lock, counts the frame and, when
 * the worker is idle and the count is due, starts it with a clone of the source. The worker runs
 * the detector, disposes the clone and returns a result. The completion handler stores it unless
 * the run failed or was cancelled. Each frame gets its own clone of the stored result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ImageProcessorModule;
using Mars.Common;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	/// <summary>
	/// Clone copies all four members, so a context's copy does not change when the processor's
	/// Result is replaced.
	/// </summary>
	public class FaceDetectionResult
	{
		internal bool NotFit { get; set; }
		public bool IsFaceDetected { get; set; }
		public Rectangle Crop { get; set; }
		public Rectangle Face { get; set; }

		public FaceDetectionResult Clone()
		{
			return new FaceDetectionResult
			{
				NotFit = NotFit,
				IsFaceDetected = IsFaceDetected,
				Crop = Crop,
				Face = Face
			};
		}
	}

	public class FaceDetectionProcessor : ProcessorBase, IDisposable
	{
		#region Constants

		/// <summary>
		/// Sentinel passed to the detector; a face rectangle still equal to it afterwards means no
		/// face was found.
		/// </summary>
		private static readonly Rectangle defaultFaceRect = new Rectangle(1, 1, 1, 1);

		#endregion Constants

		#region Fields

		private readonly BackgroundWorker worker = new BackgroundWorker();

		private bool disposed;
		private long framesCounter;

		#endregion Fields

		#region Ctor
		public FaceDetectionProcessor()
		{
			worker.RunWorkerCompleted += RunWorkerCompleted;
			worker.DoWork += DoWork;
			worker.WorkerSupportsCancellation = true;
		}
		#endregion Ctor

		#region Propertes

		[CanBeNull]
		protected FaceDetectionResult Result { get; set; }

		public int FaceTrackingSpeed { get; set; }

		#endregion Propertes

		#region Methods

		/// <summary>
		/// A detection already running notices the pending cancel only when it finishes, and then
		/// its result is dropped.
		/// </summary>
		public void ResetResult()
		{
			worker.CancelAsync();
			Result = null;
		}

		private static void DoWork(object sender, DoWorkEventArgs args)
		{
			var frame = args.Argument as Bitmap;
			if (frame == null)
				throw new ArgumentException("frame as Bitmap == null");
			try
			{
				var result = new FaceDetectionResult();
				using (var faceDetector = new ImageProcessor(frame, defaultFaceRect))
				{
					result.IsFaceDetected = faceDetector.FaceRectangle != defaultFaceRect;
					result.NotFit = faceDetector.NotFit;
					result.Crop = faceDetector.CropRectangle;
					result.Face = faceDetector.FaceRectangle;
				}
				// Cancellation is checked only after detection completes, so a cancelled run still
				// does the full work.
				if (((BackgroundWorker)sender).CancellationPending)
					args.Cancel = true;
				else
					args.Result = result;
			}
			finally
			{
				// The worker owns the cloned frame and disposes it whether detection succeeds or
				// throws.
				frame.Dispose();
			}
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			// Cleared first so that a failed or cancelled run leaves no stale result behind.
			Result = null;
			Exception error = args.Error;
			if (error != null)
			{
				// These three exception types are silently ignored; any other error is rethrown
				// from the completion handler.
				if (error is InvalidOperationException
				    || error is SEHException
				    || error is FileNotFoundException)
				{
					return;
				}
				throw error;
			}
			if (args.Cancelled)
				return;
			Result = args.Result as FaceDetectionResult;
		}

		internal override void CameraPlayingStarted()
		{
			base.CameraPlayingStarted();
			Result = null;
			framesCounter = 0;
		}

		public override void Process(ProcessorContext context)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				DetectFace(context);
				// Read once into a local because the completion handler can replace Result at any
				// time.
				var result = Result;
				if (result != null)
					context.FaceDetectionResult = result.Clone(); 
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(SyncRoot);
			}
		}

		protected void DetectFace(ProcessorContext context)
		{
			framesCounter++;
			// With a speed of 5, detection starts on frames 5, 10, 15 and so on, but only if the
			// worker is idle; a busy worker skips that frame. A speed of 0 or less disables
			// detection.
			if (!worker.IsBusy && FaceTrackingSpeed > 0 && framesCounter % FaceTrackingSpeed == 0)
				worker.RunWorkerAsync(context.Source.Clone());
		}

		#endregion Methods

		#region Implementing IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// On the finalizer path the worker is left alone and only the flag is set.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (worker != null)
					{
						worker.RunWorkerCompleted -= RunWorkerCompleted;
						worker.DoWork -= DoWork;
						worker.Dispose();
					}
				}
				disposed = true;
			}
		}

		~FaceDetectionProcessor()
		{
			Dispose(false);
		}

		#endregion Implementing IDisposable
	}
}
