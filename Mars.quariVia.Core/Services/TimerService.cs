/*
 * Wraps a countdown timer that shows a busy indicator when it starts, reports each tick as status
 * text and, on completion, removes the indicator and clears the status.
 */
using System;
using Mars.Common.Logging;
using Mars.quariVia.Core.Services;
using Mars.Common.Concurrency;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Services
{
  public class TimerService : ITimerService
  {
    private readonly CountdownTimer timer;
    private readonly IBusyIndicatorService indicator;
    private readonly IStatusService status;
    private IDisposable message;

    public bool Enabled
    {
      get { return timer.Enabled; }
      set { timer.Enabled = value; }
    }

    public int Seconds
    {
      get { return timer.Seconds; }
      set { timer.Seconds = value; }
    }

    public TimerService(IBusyIndicatorService indicator, IStatusService status)
    {
      this.indicator = indicator;
      this.status = status;
      // The start callback stores the indicator handle in message, and the complete callback
      // disposes it, so completion relies on start having run first.
      this.timer = new CountdownTimer(
          start: () => message = this.indicator.Show("Timer..."),
          tick: (tick) => this.status.Update(string.Format("Timer {0} seconds from {1}", tick, Seconds)),
          complete: () => { message.Dispose(); this.status.Update(string.Empty); });
    }

    public void Start()
    {
      timer.Start();
    }
  }
}
