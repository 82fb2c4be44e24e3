/*
 * Single shared instance that talks to the TWAIN side through named semaphores. It listens for
 * start and end signals through the base listener and raises events for them, and it sends
 * transfer and close signals by releasing named semaphores. State follows the session: a start
 * sets Started, a transfer notification sets Transfered, and an end resets it to Default. An end
 * that arrives while still Started, with no transfer since the start, raises UnexpectedTwainEnd
 * instead of TwainEnd.
 */
using System;
using Mars.Common.Logging;

namespace Mars.quariVia.Core.Messaging.Twain
{
    internal class TwainMessenger : SignalListenerBase
    {
        private const string TwainStartName = "quariVia4TwainStart";
        private const string TwainEndName = "quariVia4TwainEnd";
        private const string TwainTransferName = "quariVia4Transfer";
        private const string TwainCloseName = "quariVia4CloseDS";

        public enum TwainState { Default, Started, Transfered };

        #region Singleton

        private static readonly TwainMessenger instance = new TwainMessenger();

        public static TwainMessenger Instance => instance;

        #endregion

        /// <summary>
        /// Empty initial handlers let the events be invoked without null checks.
        /// </summary>
        private EventHandler twainStart = (s, e) => { };
        private EventHandler twainEnd = (s, e) => { };
        private EventHandler unexpectedTwainEnd = (s, e) => { };

        public event EventHandler TwainStart
        {
            add { twainStart += value; }
            remove { twainStart -= value; }
        }

        public event EventHandler TwainEnd
        {
            add { twainEnd += value; }
            remove { twainEnd -= value; }
        }

        public event EventHandler UnexpectedTwainEnd
        {
            add { unexpectedTwainEnd += value; }
            remove { unexpectedTwainEnd -= value; }
        }

        public TwainState State { get; private set; }

        private TwainMessenger() : base("quariVia TWAIN Signals Listener") { }

        public void NotifyTwainTransfer()
        {
            try {
                ReleaseExistingSemaphore(TwainTransferName); // notify start transfer
                State = TwainState.Transfered;
            } catch (Exception ex) {
                Log.Error(ex.ToString());
            }
        }

        public void NotifyTwainClose()
        {
            try {
                ReleaseExistingSemaphore(TwainCloseName); // notify close DS
            } catch (Exception ex) {
                Log.Error(ex.ToString());
            }
        }

        // Release Semaphore signal if it exists. See https://msdn.microsoft.com/uk-UA/library/vstudio/424b6ckd(v=vs.100).aspx
        private static void ReleaseExistingSemaphore(string name)
        {
            bool createdNew;
            // Opens the named semaphore, or creates it with count 0 and maximum 1 if it is
            // missing. Releasing it when it is already at its maximum throws
            // SemaphoreFullException, which the Notify methods catch and log.
            var semaphore = new System.Threading.Semaphore(0, 1, name, out createdNew);
            semaphore.Release();
            semaphore.Close();

            // The signal is logged as sent only when the semaphore already existed, meaning
            // another holder had created it.
            if (!createdNew) Log.InfoFormat("Signal '{0}' have been sent", name);
        }

        protected override bool CreateSemaphores()
        {
            // Both semaphores must be created; && skips the end semaphore when the start one
            // fails.
            return CreateSemaphore(TwainStartName, OnTwainStart) && CreateSemaphore(TwainEndName, OnTwainEnd);
        }

        private void OnTwainEnd()
        {
            // Default is accepted as well, so an end with no prior start counts as a normal end.
            if (State == TwainState.Transfered || State == TwainState.Default) twainEnd(this, EventArgs.Empty);
            else unexpectedTwainEnd(this, EventArgs.Empty);

            State = TwainState.Default;
        }

        private void OnTwainStart()
        {
            twainStart(this, EventArgs.Empty);
            State = TwainState.Started;
        }
    }
}
