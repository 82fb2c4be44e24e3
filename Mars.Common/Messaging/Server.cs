/*
 * A single listener thread serves one connection at a time on one pipe instance. It waits for a
 * client, reads one message limited to the registered types, runs the handler for its exact type
 * and disconnects before waiting again. Request handlers write their reply on the same pipe. Stop
 * sets the flag and connects once itself, so that a listener blocked waiting for a connection
 * wakes up and sees it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Mars.Common.Logging;

namespace Mars.Common.Messaging
{
    /// <summary>
    /// Listens on a named pipe and passes each message a <see cref="Client"/> sends to the handler registered for its type.
    /// Handlers run on the server's own background thread.
    /// </summary>
    public class Server : IMessageListener
    {
        private const int StopTimeout = 5000;

        private readonly string pipeName;
        /// <summary>
        /// Keyed by exact type: a message of a derived type passes the reader but finds no handler
        /// and is only logged.
        /// </summary>
        private readonly Dictionary<Type, Action<object, Stream>> handlers = new Dictionary<Type, Action<object, Stream>>();
        private NamedPipeServerStream pipe;
        private Thread thread;
        /// <summary>
        /// Volatile because Stop sets it on another thread while Listen checks it.
        /// </summary>
        private volatile bool stopping;

        public Server(string pipeName)
        {
            this.pipeName = pipeName;
        }

        #region Handlers

        public void RegisterMessageHandler<TMsg>(Action<TMsg> handler)
        {
            // Registering a type again replaces its earlier handler.
            handlers[typeof(TMsg)] = (message, replyPipe) => handler((TMsg)message);
        }

        public void RegisterMessageHandler<TReq, TResp>(Func<TReq, TResp> handler)
        {
            handlers[typeof(TReq)] = (request, replyPipe) =>
            {
                MessageSerializer.Write(replyPipe, handler((TReq)request));
                WaitForPipeDrain();
            };
        }

        private void WaitForPipeDrain()
        {
            try
            {
                // Windows drops what the client has not read when the listener disconnects
                pipe.WaitForPipeDrain();
            }
            catch (PlatformNotSupportedException)
            {
                // Unix: the socket keeps the reply for the client
            }
        }

        #endregion

        #region Listening

        public void Start()
        {
            // At most one instance, so clients are served one after another.
            pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1);
            stopping = false;
            thread = new Thread(Listen);
            thread.Name = "Message server " + pipeName;
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (thread == null)
            {
                return;
            }
            stopping = true;
            // A handler that calls Stop runs on the listener thread; joining would wait on itself,
            // and the loop ends anyway once stopping is set.
            if (thread != Thread.CurrentThread)
            {
                WakeUpListener();
                if (!thread.Join(StopTimeout))
                {
                    Log.WarnFormat("Message server {0} did not stop in time", pipeName);
                }
            }
            // Disconnect in the listener ignores errors from this disposed pipe.
            pipe.Dispose();
            thread = null;
        }

        private void Listen()
        {
            while (!stopping)
            {
                try
                {
                    pipe.WaitForConnection();
                    // The wake-up connection from Stop sends nothing, so it is not read.
                    if (!stopping)
                    {
                        Receive();
                    }
                }
                catch (EndOfStreamException)
                {
                    // a client that only checked that the server is running
                }
                catch (Exception ex)
                {
                    if (!stopping)
                    {
                        Log.ErrorFormat("Message server {0}: {1}", pipeName, ex);
                    }
                }
                // Disconnecting after every connection, whether it succeeded or failed, frees the
                // single instance for the next WaitForConnection.
                Disconnect();
            }
        }

        private void Receive()
        {
            // Types outside the handlers' keys and their property types throw here and are logged
            // by Listen.
            object message = MessageSerializer.Read(pipe, handlers.Keys);
            Action<object, Stream> handler;
            if (handlers.TryGetValue(message.GetType(), out handler))
            {
                handler(message, pipe);
            }
            else
            {
                Log.WarnFormat("Message server {0}: no handler for {1}", pipeName, message.GetType());
            }
        }

        private void Disconnect()
        {
            try
            {
                pipe.Disconnect();
            }
            catch (Exception)
            {
                // not connected or already disposed by Stop
            }
        }

        private void WakeUpListener()
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                try
                {
                    client.Connect(StopTimeout);
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("Message server {0}: cannot wake the listener: {1}", pipeName, ex.Message);
                }
            }
        }

        #endregion
    }
}
