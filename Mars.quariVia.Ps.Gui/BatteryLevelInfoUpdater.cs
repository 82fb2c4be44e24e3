/*
 * Shows the camera's battery level in the info bar. Each camera property change is moved onto the
 * injected scheduler and rewrites the status text from the controller's current level. Initialize
 * must run before any text appears.
 */
using System;
using Mars.quariVia.Core;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive;
using Mars.Common.Tools;
using Mars.quariVia.Core.UI.InfoBar;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Ps.Gui
{
    [ServiceMeta(RegisterSelf = true)]
    class BatteryLevelInfoUpdater : IService
    {
        readonly IInfoBarControls controls;
        readonly ApplicationController applicationController;
        readonly IScheduler scheduler;

        public BatteryLevelInfoUpdater(IInfoBarControls controls, ApplicationController applicationController, IScheduler scheduler)
        {
            this.controls = controls;
            this.applicationController = applicationController;
            this.scheduler = scheduler;
        }

        public void Initialize()
        {
            // ObserveOn moves the handler onto the injected scheduler before Update sets the
            // control's text. The subscription is never disposed.
            applicationController.CameraPropertyChanged
                .ObserveOn(scheduler)
                .Subscribe(_ => Update());
        }

        public void Update()
        {
            // For example, a battery level of 80 gives the text "B: 80".
            SetText(String.Format("B: {0}", applicationController.BatteryLevel));
		}

		public void SetText(string text)
		{
			controls.BatteryLevelStatus.Text = text;
		}
	}
}
