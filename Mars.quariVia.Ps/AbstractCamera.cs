/*
 * Defines the base for cameras. Subclasses supply the hardware operations and raise the events
 * through the protected On… helpers. Every event starts with an empty handler, so raising it needs
 * no null check. CameraError holds the reason that is reported when the camera is disposed.
 */
using System;
using System.Drawing;
using Mars.Common.Tools;
using Mars.quariVia.Core;
using Mars.quariVia.Ps.Camera;
using static Mars.quariVia.Ps.Camera.ParametersData;

namespace Mars.quariVia.Ps
{
	public abstract class AbstractCamera : ICamera, IDisposable
	{
		#region events

		public event EventHandler<CaptureCompletedEventArgs> CaptureCompleted = (s, e) => { };

		/// <summary>
		/// Subclasses call this when a capture finishes, passing the file name and the error, if
		/// any.
		/// </summary>
		protected void OnCaptureCompleted(string fileName, Exception error)
		{
			CaptureCompleted(this, new CaptureCompletedEventArgs(fileName, error));
		}


		public event EventHandler<EventArgs<CameraError>> Disposed = (s, e) => { };

		protected void OnDisposed()
		{
			// Subscribers read the CameraError value current at this moment, so subclasses must
			// set it before calling this.
			Disposed(this, new EventArgs<CameraError> { Data = CameraError });
		}

		public event EventHandler ShootButtonPressed = (s, e) => { };

		protected void OnShootButtonPressed()
		{
			ShootButtonPressed(this, EventArgs.Empty);
		}

		protected void OnNewFrame(Bitmap frame)
		{
			NewFrame(this, new NewFrameEventArgs { Frame = frame });
		}

		/// <summary>
		/// Subclasses set this before OnDisposed so that subscribers to Disposed can see why the
		/// camera went away.
		/// </summary>
		protected CameraError CameraError { get; set; }

		public ParametersData ParametersData{ get; protected set; }

		public event EventHandler<NewFrameEventArgs> NewFrame = (s, e) => { };

		public event EventHandler<PlayingStartedEventArgs> PlayingStarted = (s, e) => { };

		public event EventHandler<PlayingFinishedEventArgs> PlayingFinished = (s, e) => { };

		#endregion

		public abstract void Capture();

		public abstract string DisplayName { get; }

		public abstract string ID { get; }

		public abstract void Dispose();

		public abstract void Start();

		public abstract void Stop();

		public abstract void Pause(bool pause);

		public bool IsRunning { get; set; }

		public abstract void UpdateAeAf();

		public bool ControlRecPause { get; set; }

		public abstract void SetParam(ParametersData.ParametersId id, object value);

		public abstract void GetCameraInfo(out string camModel, out string firmwareVer, out string moduleVer);

		/// <summary>
		/// Subclasses can read this flag to suppress change notifications while parameters are
		/// being set.
		/// </summary>
		protected bool cameraChangeNotificationEnabled = true;

		public abstract void EnableCameraChangeNotification(bool enable);
	}
}
