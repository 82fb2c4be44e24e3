/*
 * Runs a time-lapse capture. While the dialog is open, a one-second UI timer checks whether the
 * next shot is due and asks the camera handler to capture to file. The handler's CaptureCompleted
 * notification then counts the shot and schedules the next one. Show subscribes to that
 * notification, saves five capture settings and overrides them, then blocks in a modal dialog.
 * Closing the dialog stops any run, restores and saves the settings, and drops the subscription.
 * The isRunning, isPausing and isCapturing flags are shared by the button handlers, the timer tick
 * and the completion callback.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.UI;
using Mars.Common.Logging;
using ImageProcessorModule;

namespace Mars.quariVia.Core.Tlc
{
	internal class TlcService : ITimeLapseCaptureUI, IService
	{
		/// <summary>
		/// The handler is lazy and is first resolved in Show. The timer is created once and reused
		/// by every run.
		/// </summary>
		public TlcService(Lazy<ICaptureCommandsHandler> cameraHandler)
		{
			this.cameraHandler = cameraHandler;
			timer = new Timer();
			timer.Tick += (sender, args) => TimerTick();
		}

		#region Interface

		/// <summary>
		/// Shows time lapse capture user interface.
		/// </summary>
		public void Show()
		{
			// The subscription is disposed in ViewClosed, so each call to Show creates a fresh
			// one.
			captureCompletedSubscription = cameraHandler.Value.CaptureCompleted.Subscribe(_ => CaptureCompleted());

			// The current values must be remembered before ChangeSettings overwrites them,
			// otherwise RestoreSettings would write back the overrides.
			RememberSettings();
			ChangeSettings();

			form = new TimeLapseCaptureForm();
			form.StartButtonPressed += StartClicked;
			form.CancelButtonPressed += CancelClicked;
			form.Closed += ViewClosed;

			// The stored interval must lie within the form's 1 to 1000 range, or the setter
			// throws.
			form.Interval = Settings.Default.TlcInterval;

			// ShowDialog returns only after the form has closed and ViewClosed has run, so the
			// form is disposed last.
			form.ShowDialog();
			form.Dispose();
		}


		#endregion

		#region Settings save/restore

		private void RememberSettings()
		{
			askBeforeSave = Settings.Default.AskBeforeSave;
			closeOnCapture = Settings.Default.CloseOnCapture;
			hideToTray = Settings.Default.HideToTray;
			overwriteExisting = Settings.Default.OverwriteExistingImage;
			imageProcessingMode = Settings.Default.ProcessingWindowMode;
		}

		private void ChangeSettings()
		{
			Settings.Default.AskBeforeSave = false;
			Settings.Default.CloseOnCapture = false;
			Settings.Default.HideToTray = false;
			Settings.Default.OverwriteExistingImage = true;

			Settings.Default.ProcessingWindowMode = (int)ImageProcessorMode.AutoProcess;
		}

		private void RestoreSettings()
		{
			Settings.Default.AskBeforeSave = askBeforeSave;
			Settings.Default.CloseOnCapture = closeOnCapture;
			Settings.Default.HideToTray = hideToTray;
			Settings.Default.OverwriteExistingImage = overwriteExisting;
			Settings.Default.ProcessingWindowMode = imageProcessingMode;
			Settings.Default.Save();
		}

		#endregion

		#region GUI Events

		private void ViewClosed(object sender, EventArgs e)
		{
			// The run is stopped before the settings are restored, so no timer tick can capture
			// using the restored settings.
			if (isRunning || isPausing) {
				Stop();
			}

			RestoreSettings();
			captureCompletedSubscription.Dispose();
		}

		private void StartClicked(object sender, EventArgs e)
		{
			// One button cycles through Start, Pause and Continue. Continue calls Start again,
			// which keeps shotsDone but schedules the next shot a full interval from now.
			if (isRunning) {
				Pause();
			} else {
				Start();
			}
		}

		private void Start()
		{
			// The interval is saved on every start, not only on the first one.
			Settings.Default.TlcInterval = form.Interval;
			Settings.Default.Save();

			isRunning = true;
			isPausing = false;
			form.SetStartButtonText("Pause");
			form.SetCancelButtonText("Stop");

			shotInterval = TimeSpan.FromSeconds(form.Interval);
			UpdateNextShotTime();
			UpdateUI();

			// Due shots are only checked once per second, so a shot can fire up to about a second
			// after nextShotTime.
			timer.Interval = (int)TimeSpan.FromSeconds(1).TotalMilliseconds;
			timer.Start();
		}

		private void Pause()
		{
			// The timer keeps running while paused. ShouldShot stays false and the countdown shows
			// "--", but a capture already in progress still completes and is counted.
			isRunning = false;
			isPausing = true;
			form.SetStartButtonText("Continue");
		}

		private void CancelClicked(object sender, EventArgs e)
		{
			// The second button acts as Stop during a run or pause, and as Cancel (closing the
			// dialog) otherwise.
			if (isRunning || isPausing) {
				Stop();
			} else {
				form.Close();
			}
		}

		private void Stop()
		{
			timer.Stop();
			// Stopping resets the shot count and the schedule. The next Start counts from zero.
			shotsDone = 0;
			nextShotTime = null;
			UpdateUI();
			form.SetStartButtonText("Start");
			form.SetCancelButtonText("Cancel");
			isRunning = isPausing = timer.Enabled = false;
		}

		#endregion

		#region TLC Logic

		private void UpdateUI()
		{
			form.SetShotsDone(shotsDone);
			form.SetTimeToNextShot(GetTimeToNextShot());
		}

		private int? GetTimeToNextShot()
		{
			if (!isRunning || nextShotTime == null) {
				return null;
			}

			var now = DateTime.Now;
			var toNext = nextShotTime.Value - now;
			// Rounding happens before the int cast. For example, 2.67 s rounds to 2.7, and the
			// cast then drops the fraction, showing 2.
			var toNextSec = (int?)Math.Round(toNext.TotalSeconds, 1);
			return toNextSec;
		}

		private bool ShouldShot
		{
			get
			{
				var now = DateTime.Now;
				// When nextShotTime is null, the lifted comparison is false, so no shot is due.
				return now >= nextShotTime && isRunning;
			}
		}

		private void UpdateNextShotTime()
		{
			// With a 5 s interval, the next shot is set to now + 5 s, or now + 5.5 s if a capture
			// is still pending.
			nextShotTime = DateTime.Now + shotInterval;
			if (isCapturing) {
				nextShotTime = nextShotTime.Value.AddMilliseconds(500);
			}
		}

		private void TimerTick()
		{
			if (ShouldShot) {
				Capture();
			}
			UpdateUI();
		}

		private void Capture()
		{
			// While a capture is pending, nextShotTime stays in the past, so the next tick lands
			// here and postpones the shot by a full interval plus half a second. It is rescheduled
			// again when the capture completes.
			if (isCapturing || !cameraHandler.Value.IsCaptureToFileEnabled) {
				UpdateNextShotTime();
				return;
			}

			isCapturing = true;
			try {
				Log.Debug("TLC: Capturing...");
				cameraHandler.Value.CaptureToFile();
			} catch (Exception ex) {
				var message = String.Format("TLC: Error while capture: {0}", ex.Message);
				Log.Error(message);
				isCapturing = false;
				UpdateNextShotTime();
			}
		}

		private void CaptureCompleted()
		{
			Log.Debug("TLC: Capturing done");
			shotsDone++;
			isCapturing = false;
			// Intervals are measured from the completion of the previous capture, not from when it
			// started.
			UpdateNextShotTime();
		}

		#endregion

		#region Fields

		private readonly Lazy<ICaptureCommandsHandler> cameraHandler;
		private readonly Timer timer;
		private TimeLapseCaptureForm form;
		private int shotsDone;
		private DateTime? nextShotTime;
		private TimeSpan shotInterval;
		private bool isRunning;
		private bool isPausing;
		private bool isCapturing;

		// Remembered settings
		private bool askBeforeSave;
		private bool closeOnCapture;
		private bool hideToTray;
		private bool overwriteExisting;
		private int imageProcessingMode;

		private string cameraName;
		private IDisposable captureCompletedSubscription;

		#endregion
	}
}
