using System;

namespace Mars.Common.Tools
{
    /// <summary>
    /// Runs an action once when it is disposed.
    /// </summary>
    public class Disposable : IDisposable
    {
        private Action onDispose;

        public Disposable(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            Action action = onDispose;
            onDispose = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
