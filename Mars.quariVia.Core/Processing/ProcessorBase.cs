/*
 * Base for pipeline processors. Mode and IsEnabled are read and written under one lock, which
 * subclasses share through SyncRoot to guard their own state. New processors start enabled and in
 * Preview mode.
 */
using System.Windows.Forms;

namespace Mars.quariVia.Core.Processing
{
	public abstract class ProcessorBase
	{
		protected object SyncRoot { get { return syncRoot; } }

        public ProcessorMode Mode {
			get { lock (syncRoot) return mode; }
			set { lock (syncRoot) mode = value; }
		}

		public virtual bool IsEnabled {
			get { lock (syncRoot) return isEnabled; }
			set { lock (syncRoot) isEnabled = value; }
		}

		public abstract void Process(ProcessorContext context);

		internal virtual void CameraPlayingStarted(){}

		readonly object syncRoot = new object();
		bool isEnabled = true;
        ProcessorMode mode = ProcessorMode.Preview;

	}
}
