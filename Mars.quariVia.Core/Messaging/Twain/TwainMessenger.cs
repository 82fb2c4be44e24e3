using System;
using Mars.Common.Logging;

using SystemEvent = System.Threading.EventWaitHandle;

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

        private EventHandler TwainStartEvent = (s, e) => { };
        private EventHandler TwainEndEvent = (s, e) => { };
        private EventHandler UnexpectedTwainEndEvent = (s, e) => { };

        public event EventHandler TwainStart
        {
            add { TwainStartEvent = (EventHandler)Delegate.Combine(TwainStartEvent, value); }
            remove { TwainStartEvent = (EventHandler)Delegate.Remove(TwainStartEvent, value); }
        }

        public event EventHandler TwainEnd
        {
            add { TwainEndEvent = (EventHandler) Delegate.Combine(TwainEndEvent, value); }
            remove { TwainEndEvent = (EventHandler) Delegate.Remove(TwainEndEvent, value); }
        }

        public event EventHandler UnexpectedTwainEnd
        {
            add => UnexpectedTwainEndEvent = (EventHandler)Delegate.Combine(UnexpectedTwainEndEvent, value);
            remove => UnexpectedTwainEndEvent = (EventHandler)Delegate.Remove(UnexpectedTwainEndEvent, value);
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
            var semaphore = new System.Threading.Semaphore(0, 1, name, out createdNew);
            semaphore.Release();
            semaphore.Close();

            if (!createdNew) Log.InfoFormat("Signal '{0}' have been sent", name);
        }

        protected override bool CreateSemaphores()
        {
            return CreateSemaphore(TwainStartName, OnTwainStart) && CreateSemaphore(TwainEndName, OnTwainEnd);
        }

        private void OnTwainEnd()
        {
            if (State == TwainState.Transfered || State == TwainState.Default) TwainEndEvent(this, EventArgs.Empty);
            else UnexpectedTwainEndEvent(this, EventArgs.Empty);

            State = TwainState.Default;
        }

        private void OnTwainStart()
        {
            TwainStartEvent(this, EventArgs.Empty);
            State = TwainState.Started;
        }
    }
}
