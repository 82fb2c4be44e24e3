/*
 * Maps a camera error code to a reaction for the user and records two results for the caller: a
 * status message and whether the camera should be reconnected. Each call first resets both, so
 * values from an earlier error don't carry over. The fatal case shows a dialog on the UI
 * scheduler, and the button the user picks decides NeedsReconnect.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Mars.Common;
using Mars.Common.Tools;
using Mars.quariVia.Core;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Ps.Camera;
using System.Windows.Forms;
using Mars.quariVia.Ps.Gui.Properties;

using Resources = Mars.quariVia.Ps.Gui.Properties.Resources;


namespace Mars.quariVia.Ps.Gui
{
	public class CameraErrorHanlder : ICameraErrorHanlder, IService
	{
		readonly IMessagingService messaging;
		readonly IScheduler uiScheduler;
	    readonly Func<FatalErrorDialog> createFatalErrorDialog;

		public bool NeedsReconnect { get; private set; }

		public string Message { get; private set; }
		
		public CameraErrorHanlder(IMessagingService messaging, IScheduler uiScheduler, Func<FatalErrorDialog> createFatalErrorDialog)
		{
			this.messaging = messaging;
			this.uiScheduler = uiScheduler;
	        this.createFatalErrorDialog = createFatalErrorDialog;
		}

		
		/// <summary>
		/// ManualExpositionType is invoked only in the IncorrectMode case, and then only when
		/// AppInfo.IsCapture is true, because &amp;&amp; short-circuits.
		/// </summary>
		public void HandleError(CameraError error, Func<ParametersData.ManualExpositionSupportLevel> ManualExpositionType)
		{
			Languages.AdjustCurrentThreadCulture();
			Message = Mars.quariVia.Core.Properties.Resources.Status_NoCamera;
			NeedsReconnect = false;
			
			switch (error)
			{
				// Фатальная ошибка в драйвере камеры
				case CameraError.FatalError:
					// First() blocks the calling thread until ShowFatalErrorDialog has run on
					// uiScheduler, so NeedsReconnect is already set when HandleError returns.
					Observable
						.Start(() => ShowFatalErrorDialog(), uiScheduler)
						.First();
					break;
				
				// Не верный рабочий режим камеры
				case CameraError.IncorrectMode:
					// The extended text is chosen only in capture mode with Extended manual
					// exposure support, and the dialog's bool result becomes NeedsReconnect.
					NeedsReconnect = messaging.ErrorDialog(AppInfo.IsCapture && ManualExpositionType.Invoke() == ParametersData.ManualExpositionSupportLevel.Extended ? Resources.Camera_IncorrectCameraModeExt : Resources.Camera_IncorrectCameraMode);
					break;
				
				// Недостаточно свободного места на диске
				case CameraError.NotEnoughDiskSpace:
					Message = Resources.Status_NoFreeDiskSpace;
					NeedsReconnect = messaging.ErrorDialog(Resources.NoFreeDiskSpace);
					break;
				
				// OldPSModule and LowBatteryLevel only report the error, so NeedsReconnect stays
				// false. Any other value keeps the defaults set above.
				case CameraError.OldPSModule:
					messaging.Error(Resources.Camera_ErrorOldPSModule);
					break;

				case CameraError.LowBatteryLevel:
					messaging.Error(Resources.Camera_ErrorLowBatteryLevel);
					break;                				
			}
		}
        
        public void ShowFatalErrorDialog()
        {
            var frm = createFatalErrorDialog();
            DialogResult result = frm.ShowDialog();
            frm.Dispose();
		
		    // Only Retry asks for a reconnect; any other result, including closing the dialog,
		    // leaves it false.
		    NeedsReconnect = (result == DialogResult.Retry);
        }
	}
}
