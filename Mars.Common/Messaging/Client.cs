/*
 * Opens a new pipe connection for each call, writes one message and, for a request, reads one
 * reply before the connection is closed; the server serves one message per connection.
 */
using System;
using System.IO;
using System.IO.Pipes;

namespace Mars.Common.Messaging
{
    /// <summary>
    /// Sends messages to the <see cref="Server"/> listening on a named pipe, usually in another process.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// The probe gives up after 300 ms so that a missing server is noticed quickly; sends wait
        /// up to 5 s for the server to accept.
        /// </summary>
        private const int ProbeTimeout = 300;
        private const int ConnectTimeout = 5000;

        private readonly string pipeName;

        public Client(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public bool IsServerRunning()
        {
            using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                try
                {
                    pipe.Connect(ProbeTimeout);
                    return true;
                }
                catch (TimeoutException)
                {
                    return false;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }

        public void Send<T>(T message)
        {
            using (var pipe = Connect())
            {
                MessageSerializer.Write(pipe, message);
            }
        }

        public TResp SendAndReceive<TReq, TResp>(TReq request)
        {
            using (var pipe = Connect())
            {
                MessageSerializer.Write(pipe, request);
                // The reader accepts only TResp and the types its properties declare, so a reply
                // of another type throws InvalidOperationException before the cast.
                return (TResp)MessageSerializer.Read(pipe, new[] { typeof(TResp) });
            }
        }

        private NamedPipeClientStream Connect()
        {
            var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            try
            {
                pipe.Connect(ConnectTimeout);
            }
            catch
            {
                // The caller never receives a stream that failed to connect, so it is disposed
                // here before rethrowing.
                pipe.Dispose();
                throw;
            }
            return pipe;
        }
    }
}
