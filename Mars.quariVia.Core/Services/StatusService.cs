/*
 * Forwards status text to the main form through the UI scheduler, so callers need not be on the UI
 * thread.
 */
using System;
using System.Reactive.Concurrency;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core.Services
{
    internal class StatusService : IStatusService
    {
        private readonly Lazy<IMainForm> mainForm;
        private readonly Lazy<IScheduler> uiScheduler;

        public StatusService(Lazy<IMainForm> mainForm, Lazy<IScheduler> uiScheduler)
        {
            this.mainForm = mainForm;
            this.uiScheduler = uiScheduler;
        }

        public void Update(string status)
        {
            // uiScheduler is resolved on the calling thread and mainForm only when the action runs
            // on the UI thread; Update returns without waiting.
            uiScheduler.Value.Schedule(() => mainForm.Value.UpdateStatus(status));
        }
    }
}
