/*
 * Copies the captured image to the clipboard by running the copy on the scheduler passed to the
 * constructor.
 */
using System.Drawing;
using System.Reactive.Concurrency;
using System.Windows.Forms;
using Mars.quariVia.Core.Concurrency;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.CaptureDestinations
{
    public class ClipboardCaptureDestination : ICaptureDestination, IService
    {
        private readonly IScheduler scheduler;

        public ClipboardCaptureDestination(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public void Receive(ProcessorContext context)
        {
            SendToClipboard(context.Preview);
        }

        /// <summary>
        /// The new Bitmap copy is made inside the scheduled action, so the source image is read on
        /// the scheduler's thread.
        /// </summary>
        public void SendToClipboard(Image image)
        {
            // Clipboard access should be on main thread (or at least not on the current one)
            scheduler.ScheduleAndWait(() => Clipboard.SetImage(new Bitmap(image)));
        }
    }
}
