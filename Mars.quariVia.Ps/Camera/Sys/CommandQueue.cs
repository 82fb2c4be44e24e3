using System.Collections.Generic;
using System.Threading;

namespace Mars.quariVia.Ps.Camera.Sys
{
    /// <summary>
    /// A thread-safe queue of commands for a worker thread.
    /// </summary>
    public class CommandQueue<T>
    {
        /// <summary>
        /// Monitor.Pulse must be called while holding the lock. Put takes the same lock as Get, so
        /// a waiter can't miss a command.
        /// </summary>
        private readonly Queue<T> queue = new Queue<T>();

        public void Put(T command)
        {
            lock (queue)
            {
                queue.Enqueue(command);
                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// The next command, or default (null) when there is none.
        /// </summary>
        public T TryGet()
        {
            lock (queue)
            {
                // When T is a reference type, a queued null can't be told apart from an empty
                // queue.
                return queue.Count > 0 ? queue.Dequeue() : default(T);
            }
        }

        /// <summary>
        /// The next command; waits until there is one.
        /// </summary>
        public T Get()
        {
            lock (queue)
            {
                // Use a loop, not an if. The waiter checks Count again after waking, because
                // another consumer may have dequeued first.
                while (queue.Count == 0)
                {
                    Monitor.Wait(queue);
                }
                return queue.Dequeue();
            }
        }
    }
}
