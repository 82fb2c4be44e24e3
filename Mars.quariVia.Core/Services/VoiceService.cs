/*
 * Connects voice commands and a countdown overlay to the UI. AddCountDownControl must run before
 * Start, because Start initializes the control it creates. Start then subscribes to three speech
 * events, each moved onto the scheduler and forwarded to the command handler only while that
 * command is enabled. RunInformant shows the countdown and runs the Informant, and ResetInformant
 * hides and resets them; both do nothing unless Informant is available and enabled.
 */
using System;
using System.Drawing;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI;
using Mars.quariVia.Voice;

namespace Mars.quariVia.Core.Services
{
  class VoiceService : IVoiceService
  {
    /// <summary>
    /// Lazy, so the handler is resolved only when a voice command first needs it.
    /// </summary>
    private readonly Lazy<IUICommandsHandler> commandsHandler;
    private readonly IStatusService status;
    private readonly IScheduler scheduler;
    private InformantCountdownControl countDown;

    public VoiceService(Lazy<IUICommandsHandler> commandsHandler, IStatusService status, IScheduler scheduler)
    {
      this.commandsHandler = commandsHandler;
      this.status = status;
      this.scheduler = scheduler;
    }

    public void AddCountDownControl(Control parent, Control anchorControl)
    {
      this.countDown = new InformantCountdownControl { Visible = false };
      var positionCountDown = new Action(() =>
      {
        // Centers the overlay horizontally on the anchor and places it at the anchor's bottom,
        // raised by its own bottom margin. For example, anchor Left 100, Width 400 and overlay
        // Width 200 give X = 100 + (400 - 200) / 2 = 200.
        var countDownLocation = new Point
        {
          X = anchorControl.Left + ((anchorControl.Width - countDown.Width) / 2),
          Y = anchorControl.Top + anchorControl.Height - countDown.Height - countDown.Margin.Bottom
        };

        this.countDown.Location = countDownLocation;
      });

      positionCountDown();

      parent.Controls.Add(countDown);
      countDown.BringToFront();

      // Re-centers whenever the anchor changes size; moving the anchor alone does not trigger
      // this.
      anchorControl.Resize += (s, e) => positionCountDown();
    }

    public void Start()
    {
      this.countDown.Initialize(scheduler);
      SubscribeToVoiceEvents();
   }

    private void SubscribeToVoiceEvents()
    {
      // Without speech recognition no subscriptions are made, so voice commands never reach the
      // handler.
      if (!QuariViaCommandListener.SpeechRecognitionAvailable) return;

      var captureToTwainEvent =
          Observable.FromEventPattern<EventArgs<string>>(
              h => QuariViaCommandListener.Instance.CaptureToTwain += h, h => QuariViaCommandListener.Instance.CaptureToTwain -= h);
      // ObserveOn runs the enabled check and the command on the scheduler. Events that arrive
      // while the command is disabled are dropped, not queued.
      captureToTwainEvent
        .ObserveOn(scheduler)
        .Where(_ => commandsHandler.Value.IsCaptureToTwainEnabled)
        .Subscribe(e =>
        {
          Log.Info("Invoking voice command: CaptureToTwain");
          status.Update(e.EventArgs.Data);
          commandsHandler.Value.CaptureToTwain();
        });

      var captureToFileEvent =
          Observable.FromEventPattern<EventArgs<string>>(
              h => QuariViaCommandListener.Instance.CaptureToFile += h, h => QuariViaCommandListener.Instance.CaptureToFile -= h);
      captureToFileEvent
        .ObserveOn(scheduler)
        .Where(_ => commandsHandler.Value.IsCaptureToFileEnabled)
        .Subscribe(e =>
        {
          Log.Info("Invoking voice command: CaptureToFile");
          status.Update(e.EventArgs.Data);
          commandsHandler.Value.CaptureToFile();
        });

      var updateAeAfEvent =
          Observable.FromEventPattern<EventArgs<string>>(
              h => QuariViaCommandListener.Instance.UpdateAeAf += h, h => QuariViaCommandListener.Instance.UpdateAeAf -= h);
      updateAeAfEvent
        .ObserveOn(scheduler)
        .Where(_ => commandsHandler.Value.IsUpdateAeAfEnabled)
        .Subscribe(e =>
        {
          Log.Info("Invoking voice command: UpdateAeAf");
          status.Update(e.EventArgs.Data);
          commandsHandler.Value.UpdateAeAf();
        });

      Log.Debug("Application is listening to voice commands");
    }

    public void RunInformant()
    {
      Log.DebugFormat("RunInformant(): Available={0}, Enabled={1}", Informant.Available, Informant.Enabled);
      if (!Informant.Available || !Informant.Enabled) return;

      Log.DebugFormat("RunInformant(): starting");
      status.Update("Attention. Look into the camera. Shooting.");
      // Show is only queued on the scheduler, so it may run after Execute has begun. The status is
      // cleared once Execute returns.
      scheduler.Schedule(() => this.countDown.Show());
      Informant.Instance.Execute();
      status.Update(string.Empty);
      Log.DebugFormat("RunInformant(): executed");
    }

    public void ResetInformant()
    {
      Log.DebugFormat("ResetInformant(): Available={0}, Enabled={1}", Informant.Available, Informant.Enabled);
      if (!Informant.Available || !Informant.Enabled) return;

      // Unlike Show in RunInformant, Hide is called directly rather than scheduled.
      this.countDown.Hide();
      Informant.Instance.Reset();
      Log.DebugFormat("ResetInformant(): executed");
    }
  }
}
