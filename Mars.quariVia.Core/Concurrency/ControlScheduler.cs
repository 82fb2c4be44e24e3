using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Windows.Forms;

namespace Mars.quariVia.Core.Concurrency
{
	/// <summary>
	/// Represents an object that schedules units of work on a designated <see cref="System.Windows.Forms.Control"/>.
	/// </summary>
	public class ControlScheduler : IScheduler
	{
		private readonly Control control;

		/// <summary>
		/// Gets the scheduler's notion of current time.
		/// </summary>
		public DateTimeOffset Now
		{
			get { return Scheduler.Now; }
		}

		/// <summary>
		/// Gets the control associated with this scheduler.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlScheduler"/> class to schedule units of work on the supplied control.
		/// </summary>
		/// <param name="control">Control to schedule units of work on.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="control"/> is <c>null</c>.</exception>
		public ControlScheduler(Control control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			this.control = control;
		}

		/// <summary>
		/// Schedules an action to be executed.
		/// </summary>
		/// <typeparam name="TState">The type of the state passed to the scheduled action.</typeparam>
		/// <param name="state">State passed to the action to be executed.</param>
		/// <param name="action">Action to be executed.</param>
		/// <returns>The disposable object used to cancel the scheduled action (best effort).</returns>
		/// <remarks>
		/// If <paramref name="state"/> is <c>null</c>, there is no guarantee that the <typeparamref name="TState"/> passed to the <paramref name="action"/> will be <c>null</c> as well.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"><paramref name="action"/> is <c>null</c>.</exception>
		public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			var d = new SingleAssignmentDisposable();
			var run = new Action(
				() =>
					{
						// Disposing the returned object before the posted delegate runs cancels
						// the action.
						if (!d.IsDisposed)
						{
							d.Disposable = action(this, state);
						}
					});

			// Without a handle, BeginInvoke is not possible, so the action runs inline on the
			// caller's thread, as it also does when already on the control's thread.
			if (control.IsHandleCreated && control.InvokeRequired)
			{
				control.BeginInvoke(run);
			}
			else
			{
				run();
			}
			// Returned at once. For a posted action, its disposable is attached later.
			return d;
		}

		/// <summary>
		/// Schedules an action to be executed after <paramref name="dueTime"/>.
		/// </summary>
		/// <typeparam name="TState">The type of the state passed to the scheduled action.</typeparam>
		/// <param name="state">State passed to the action to be executed.</param>
		/// <param name="action">Action to be executed.</param>
		/// <param name="dueTime">Relative time after which to execute the action.</param>
		/// <returns>The disposable object used to cancel the scheduled action (best effort).</returns>
		/// <remarks>
		/// If <paramref name="state"/> is <c>null</c>, there is no guarantee that the <typeparamref name="TState"/> passed to the <paramref name="action"/> will be <c>null</c> as well.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"><paramref name="action"/> is <c>null</c>.</exception>
		public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// The due time is fixed now, so time spent marshaling to the control's thread counts
			// toward the delay.
			DateTimeOffset fireAt = Now + dueTime;

			var func = new Func<IScheduler, TState, IDisposable>(
				(scheduler, innerState) =>
					{
						// Normalize turns a negative span into zero. The cast truncates, so 0.7 ms
						// gives 0 and the action runs immediately.
						int msecs = (int) Scheduler.Normalize(fireAt - Now).TotalMilliseconds;
						if (msecs == 0)
						{
							return action(scheduler, innerState);
						}

						var md = new MultipleAssignmentDisposable();
						// A Windows Forms Timer ticks on the thread that created it, which is why
						// this function is marshaled to the control's thread first.
						var timer = new Timer();
						timer.Tick +=
							(sender, args) =>
								{
									// Disabling the timer on the first tick makes the action run
									// once. Its result then replaces the cancel hook, so later
									// disposal disposes the action's result.
									Timer currentTimer = timer;
									if (currentTimer != null)
									{
										currentTimer.Enabled = false;
									}
									timer = null;
									md.Disposable = action(scheduler, innerState);
								};
						timer.Interval = msecs;
						timer.Enabled = true;

						// Disposing before the tick stops the timer, and the action never runs.
						md.Disposable = Disposable.Create(
							() =>
								{
									Timer currentTimer = timer;
									if (currentTimer != null)
									{
										currentTimer.Enabled = false;
									}
									timer = null;
								});
						return md;
					});

			// Without a handle InvokeRequired is false, so the timer is created on the caller's
			// thread.
			if (control.InvokeRequired)
			{
				return Schedule(state, func);
			}

			return func(this, state);
		}

		/// <summary>
		/// Schedules an action to be executed at <paramref name="dueTime"/>.
		/// </summary>
		/// <typeparam name="TState">The type of the state passed to the scheduled action.</typeparam>
		/// <param name="state">State passed to the action to be executed.</param>
		/// <param name="action">Action to be executed.</param>
		/// <param name="dueTime">Absolute time at which to execute the action.</param>
		/// <returns>The disposable object used to cancel the scheduled action (best effort).</returns>
		/// <remarks>
		/// If <paramref name="state"/> is <c>null</c>, there is no guarantee that the <typeparamref name="TState"/> passed to the <paramref name="action"/> will be <c>null</c> as well.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"><paramref name="action"/> is <c>null</c>.</exception>
		public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// A due time already in the past becomes a negative span, which is normalized to zero
			// and runs at once.
			return Schedule(state, dueTime - Now, action);
		}
	}
}
