/*
 * Owns at most one connected camera. It pushes the saved settings into the camera and copies
 * changes the camera makes back into the settings. Frames and playing-start events go to the
 * worker. Each capture is a one-shot subscription whose result is processed on the thread pool.
 * When the camera raises Disposed, the controller drops it and reports the disconnect with the
 * error handler's verdict. CameraPropertyChanged fires after a full parameter push and after each
 * change reported by the camera.
 */
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Ps.Camera;
using Mars.quariVia.Ps.Properties;
using CameraParameters = Mars.quariVia.Ps.Camera.ParametersData;

namespace Mars.quariVia.Ps
{
	public class ApplicationController : ApplicationControllerBase
	{
		private AbstractCamera camera;

		public ICameraErrorHanlder CameraErrorHandler { get; set; }

		public IObservable<Unit> CameraPropertyChanged { get { return cameraPropertyChanged; } }

		readonly Subject<Unit> cameraPropertyChanged = new Subject<Unit>();

		public ApplicationController(Worker worker)
		{
			this.worker = worker;

			PSModuleAppSettings.ProfileChanged += ProfileChanged;

			// Default preview frame size, set before any camera connects.
			PreviewFrameSize = new Size(320, 240);
		}

		public override void ConnectCamera(ICameraInfo cameraInfo)
		{
			// Reconnecting to the camera already in use does nothing and keeps the running
			// instance.
			if (camera != null && camera.ID == cameraInfo.ID) return;
			try
			{
				// The previous camera is disposed before the field is replaced. This steps through
				// that camera's Disposed handler, if it still exists.
				DisposeCamera();
				camera = new PsCamera((Camera.CameraInfo)cameraInfo);
				// Handlers are attached before the saved parameters are sent, so the camera's
				// ParametersData is already wired when SetParam runs.
				SubscribeToCameraEvents();
				SendSavedParamsToCamera();
				quariVia.Core.Properties.Settings.Default.CameraName = cameraInfo.ID;
				camera.Start();
				OnCameraConnected(camera.DisplayName);
			}
			catch (MarsException)
			{
				// If a camera object exists, it is disposed. Otherwise, nothing exists to dispose
				// and the disconnect is reported directly.
				if (camera != null)
				{
					DisposeCamera();
				}
				else
				{
					OnCameraDisconnected();
				}
			}
		}

		private void SendSavedParamsToCamera()
		{
			camera.ControlRecPause = Settings.Default.ControlRecPause;
			camera.EnableCameraChangeNotification(false);
			// The Disposable turns camera change notifications back on when the block exits, even
			// if a SetParam call throws.
			using (new Disposable(() => camera.EnableCameraChangeNotification(true)))
			{
				// An empty string means no value is saved, so the camera keeps its own value for
				// that parameter. Zoom is always sent.
				if (Settings.Default.CPISOSpeed != "") camera.SetParam(CameraParameters.ParametersId.ISOSpeed_id, Settings.Default.CPISOSpeed);
				if (Settings.Default.CPFocusingZone != "") camera.SetParam(CameraParameters.ParametersId.FocusingZone_id, Settings.Default.CPFocusingZone);
				if (Settings.Default.CPExpComp != "") camera.SetParam(CameraParameters.ParametersId.ExpComp_id, Settings.Default.CPExpComp);
				if (Settings.Default.CPFlashComp != "") camera.SetParam(CameraParameters.ParametersId.FlashComp_id, Settings.Default.CPFlashComp);
				camera.SetParam(CameraParameters.ParametersId.Zoom_id, Settings.Default.CPZoom);
				if (Settings.Default.CPMeteringType != "") camera.SetParam(CameraParameters.ParametersId.MeteringType_id, Settings.Default.CPMeteringType);

				if (Settings.Default.CPResolution != "") camera.SetParam(CameraParameters.ParametersId.Resolution_id, Settings.Default.CPResolution);
				if (Settings.Default.CPImageQuality != "") camera.SetParam(CameraParameters.ParametersId.ImageQuality_id, Settings.Default.CPImageQuality);
				if (Settings.Default.CPWhiteBalance != "") camera.SetParam(CameraParameters.ParametersId.WhiteBalance_id, Settings.Default.CPWhiteBalance);
				if (Settings.Default.CPFlashMode != "") camera.SetParam(CameraParameters.ParametersId.FlashMode_id, Settings.Default.CPFlashMode);
				if (Settings.Default.CPAV != "") camera.SetParam(CameraParameters.ParametersId.Av_id, Settings.Default.CPAV);
				if (Settings.Default.CPTV != "") camera.SetParam(CameraParameters.ParametersId.Tv_id, Settings.Default.CPTV);
				// The single saved red-eye setting drives both the compensation and the lamp
				// parameters.
				if (Settings.Default.CPRedEyeCorr != "")
				{
					camera.SetParam(CameraParameters.ParametersId.RedEyeComp_id, Settings.Default.CPRedEyeCorr);
					camera.SetParam(CameraParameters.ParametersId.RedEyeLamp_id, Settings.Default.CPRedEyeCorr);
				}
				if (Settings.Default.CPFlashPower != "") camera.SetParam(CameraParameters.ParametersId.FlashPower_id, Settings.Default.CPFlashPower);

				// Observers are notified once, after all parameters are sent, rather than once per
				// parameter.
				cameraPropertyChanged.OnNext(Unit.Default);
			}
		}

		private void SubscribeToCameraEvents()
		{
			camera.PlayingStarted += (s, e) => worker.CameraPlayingStarted();
			camera.NewFrame += (s, e) => worker.CameraNextFrame(e.Frame);
			camera.Disposed += CameraDisposed;
			camera.ShootButtonPressed += CameraShootButtonPressed;
			camera.ParametersData.PropertyChangedByCamera += PropertyChangedByCamera;
		}

		private void UnsubscribeFromCameraEvents()
		{
			camera.Disposed -= CameraDisposed;
			camera.ShootButtonPressed -= CameraShootButtonPressed;
			camera.ParametersData.PropertyChangedByCamera -= PropertyChangedByCamera;
		}

		private void PropertyChangedByCamera(object sender, EventArgs eventArgs)
		{
			// Mirrors the camera's current values back into the settings, so the next connect or
			// profile push reproduces them.
			Settings.Default.CPZoom = camera.ParametersData.Zoom_Gui;
			Settings.Default.CPMeteringType = camera.ParametersData.MeteringType_Gui;
			Settings.Default.CPImageQuality = camera.ParametersData.ImageQuality_Gui;
			Settings.Default.CPWhiteBalance = camera.ParametersData.WhiteBalance_Gui;
			Settings.Default.CPISOSpeed = camera.ParametersData.ISOSpeed_Gui;
			Settings.Default.CPFocusingZone = camera.ParametersData.FocusingZone_Gui;
			Settings.Default.CPFlashMode = camera.ParametersData.FlashMode_Gui;
			Settings.Default.CPRedEyeCorr = camera.ParametersData.RedEyeCorr_Gui;

			// Each of these reads is guarded on its own. If one fails, the setting keeps its
			// previous value and the remaining properties are still copied.
			try { Settings.Default.CPResolution = camera.ParametersData.Resolution_Gui; }
			catch { }
			try { Settings.Default.CPAV = camera.ParametersData.Av_Gui; }
			catch { }
			try { Settings.Default.CPTV = camera.ParametersData.Tv_Gui; }
			catch { }
			try { Settings.Default.CPExpComp = camera.ParametersData.ExpComp_Gui; }
			catch { }
			try { Settings.Default.CPFlashComp = camera.ParametersData.FlashComp_Gui; }
			catch { }
			try { Settings.Default.CPFlashPower = camera.ParametersData.FlashPower_Gui; }
			catch { }

			// The settings are saved before observers are notified, so observers that reread the
			// settings see the stored values.
			Settings.Default.Save();
			cameraPropertyChanged.OnNext(Unit.Default);
		}

		private void DisposeCamera()
		{
			if (camera != null) camera.Dispose();
		}

		private void CameraDisposed(object sender, EventArgs<CameraError> e)
		{
			UnsubscribeFromCameraEvents();
			// The callback reads the camera field lazily, so camera is cleared only after
			// HandleError returns.
			CameraErrorHandler.HandleError(e.Data, () => camera.ParametersData.ManualExpositionType);
			camera = null;
			// NeedsReconnect and Message are read after HandleError has run on this error.
			OnCameraDisconnected(CameraErrorHandler.NeedsReconnect, CameraErrorHandler.Message);
		}

		private void CameraShootButtonPressed(object sender, EventArgs e)
		{
			OnImageCaptureRequested();
		}

		public override string CurrentCameraID
		{
			get { return camera == null ? null : camera.ID; }
		}

		public override bool IsCameraConnected
		{
			get { return (camera != null); }
		}

		public AbstractCamera Camera
		{
			get { return camera; }
		}

		public override void Initialize()
		{
			base.Initialize();

			// Preview resizing is turned off for this controller after the base setup enables its
			// processors.
			previewResizingProcessor.IsEnabled = false;
		}

		public override void Stop()
		{
			DisposeCamera();
		}

		public override void Pause()
		{
			if (camera != null) camera.Pause(true);
		}

		public override void Resume()
		{
			if (camera != null) camera.Pause(false);
		}

		public override bool CaptureImage(ICaptureDestination destination)
		{
			// With no camera, the method returns true without capturing. Otherwise it returns
			// false, and the result arrives later through OnCaptureCompleted.
			if (camera == null) return true;

			// The subscription is made before Capture is called, so a completion raised during
			// Capture is not missed. Take(1) detaches after the first completion. ObserveOn moves
			// processing off the camera's event thread.
			Observable
				.FromEventPattern<CaptureCompletedEventArgs>(handler => camera.CaptureCompleted += handler, 
															 handler => camera.CaptureCompleted -= handler)
				.Take(1)
				.ObserveOn(Scheduler.ThreadPool)
				.Subscribe(x => CameraOnCaptureCompleted(x.EventArgs, destination));

			camera.Capture();
			return false;
		}

		private void CameraOnCaptureCompleted(CaptureCompletedEventArgs e, ICaptureDestination destination)
		{
			demoTextProcessor.IsEnabled = true;

			// Listeners learn the file name before the worker processes it. The overall result is
			// raised afterwards.
			OnImageCaptured(e.FileName);

			CaptureResult result = worker.ProcessCaptured(e.FileName, destination);

			OnCaptureCompleted(result);
		}

		public override void UpdateAeAf()
		{
			// Requires a connected camera, because camera is dereferenced here without a null
			// check. The same holds for MaxZoom, Zoom and BatteryLevel.
			camera.UpdateAeAf();
		}

		public int MaxZoom
		{
			get { return camera.ParametersData.MaxZoom; }
		}

		public int Zoom
		{
			get { return camera.ParametersData.Zoom_Gui; }
			set { camera.SetParam(CameraParameters.ParametersId.Zoom_id, value); }
		}

		public CameraParameters.BatteryLevel BatteryLevel
		{
			get { return camera.ParametersData.BatteryLevel_Gui; }
		}

		private void ProfileChanged(object sender, EventArgs args)
		{
			// A profile change re-sends the saved parameters only while a camera is connected.
			if (camera != null) SendSavedParamsToCamera();
		}
	}
}
