/*
 * Signals between processes through named system semaphores. A subclass creates its semaphores in
 * CreateSemaphores by calling CreateSemaphore once per name and handler. Start then runs a
 * below-normal-priority thread that polls every semaphore and invokes the handler of each one
 * signaled. It keeps polling until Stop clears the shared volatile running flag, and then closes
 * the semaphores. SendSignal releases a semaphore by name from any process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Mars.Common.Logging;

namespace Mars.quariVia.Core.Messaging.Twain
{
	public abstract class SignalListenerBase
	{
		private volatile bool appIsRunning;
		private readonly List<SignalInfo> signals = new List<SignalInfo>();
		private readonly string threadName;

		protected SignalListenerBase(string threadName)
		{
			this.threadName = threadName;
		}

		/// <summary>
		/// Returns false only when no semaphore of that name exists. A semaphore already at its
		/// maximum count of one counts as sent, because a signal is already pending.
		/// </summary>
		public bool SendSignal(string semaphoreName)
		{
			try
			{
				var semaphore = Semaphore.OpenExisting(semaphoreName);

				try
				{
					semaphore.Release();
				}
				finally
				{
					semaphore.Close();
				}

				Log.DebugFormat("'{0}' signal have been sent", semaphoreName);

				return true;
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				return false;
			}
			catch (SemaphoreFullException)
			{
				return true;
			}
		}

		private void CloseSemaphores()
		{
			foreach (SignalInfo signal in signals)
			{
				signal.Semaphore.Close();
			}
		}

		protected abstract bool CreateSemaphores();
        
		protected bool CreateSemaphore(string name, Action handler)
		{
			Semaphore semaphore;
			try
			{
				// Initial count 0 and maximum 1, so repeated signals sent before the listener
				// polls collapse into one.
				semaphore = new Semaphore(0, 1, name);
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				// Any failure closes every semaphore created so far and returns false, which stops
				// Start from launching the thread.
				CloseSemaphores();
				return false;
			}
			catch (Exception exception)
			{
				Log.Error(exception.ToString());
				CloseSemaphores();
				return false;
			}

			var signalInfo = new SignalInfo 
			{
				Name = name,
				Semaphore = semaphore, 
				Handler = handler 
			};
            
			signals.Add(signalInfo);
			return true;
		}

		[DebuggerDisplay("Signal: {Name}")]
		private class SignalInfo
		{
			public string Name { get; set; }
			public Semaphore Semaphore { get; set; }
			public Action Handler { get; set; }
		}
        
		private void SignalListenerProcess()
		{
			// With no semaphores the thread ends at once.
			if(!signals.Any())
			{
				return;
			}

			Log.InfoFormat("Signals listener '{0}' started", threadName);

			while (appIsRunning)
			{
				// Each semaphore is waited on in turn for up to 100 ms, and a successful wait
				// consumes its signal. A quiet pass with three signals therefore takes about 300
				// ms plus the 100 ms sleep.
				var signaled = signals.Where(x => x.Semaphore.WaitOne(100, false)).ToArray();
                
				foreach (SignalInfo signaledSignal in signaled)
				{
					Log.DebugFormat("'{0}' signal have been received", signaledSignal.Name);
					signaledSignal.Handler();
				}
                
				Thread.Sleep(100);
			}

			CloseSemaphores();
		}

		public void Start()
		{
			if(!CreateSemaphores())
			{
				return;
			}

			appIsRunning = true;
            
			var thread = new Thread(SignalListenerProcess)
			{
				Name = threadName,
				Priority = ThreadPriority.BelowNormal
			};
            
			thread.Start();
		}

		public void Stop()
		{
			appIsRunning = false;
		}
	}
}
