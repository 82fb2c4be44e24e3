using System;
using System.Threading;

namespace Mars.Common.Concurrency
{
    /// <summary>
    /// Counts seconds down: calls start, then tick with the seconds left each second, then complete.
    /// The calls are made on the synchronization context of the thread that started it, if it has one.
    /// </summary>
    public class CountdownTimer
    {
        private readonly Action start;
        private readonly Action<int> tick;
        private readonly Action complete;
        private Timer timer;
        private SynchronizationContext context;
        private int left;

        public CountdownTimer(Action start, Action<int> tick, Action complete)
        {
            this.start = start;
            this.tick = tick;
            this.complete = complete;
        }

        public bool Enabled { get; set; }

        public int Seconds { get; set; }

        /// <summary>
        /// Starts the countdown if the timer is enabled and not already counting.
        /// </summary>
        public void Start()
        {
            if (!Enabled || timer != null)
            {
                return;
            }
            context = SynchronizationContext.Current;
            left = Seconds;
            start();
            if (left <= 0)
            {
                complete();
                return;
            }
            tick(left);
            timer = new Timer(OnTimer, null, 1000, 1000);
        }

        private void OnTimer(object state)
        {
            int seconds = Interlocked.Decrement(ref left);
            if (seconds > 0)
            {
                Post(() => tick(seconds));
                return;
            }
            if (seconds == 0)
            {
                timer.Dispose();
                timer = null;
                Post(complete);
            }
        }

        private void Post(Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }
    }
}
