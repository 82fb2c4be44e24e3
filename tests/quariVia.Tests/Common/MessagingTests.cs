/*
 * Exercises the named-pipe Client and Server: the client sees whether a server is listening, sends
 * one-way messages and request/response pairs, and the server runs the handler registered for each
 * message type. A fresh pipe name per test keeps the tests apart from each other and from a
 * running application. The second test checks that Stop returns promptly and frees the name for a
 * new server.
 */
using System;
using System.Diagnostics;
using Mars.Common.Messaging;
using Mars.quariVia.Core.Messaging;
using Xunit;
using CliParameters = Mars.quariVia.Core.Cli.CommandLineParameters;

namespace quariVia.Tests.Common
{
    public class MessagingTests
    {
        [Fact]
        public void ServerRunsTheHandlersOfWhatTheClientSends()
        {
            // The "N" format gives 32 hex digits with no hyphens, which makes the pipe name
            // unique.
            string pipeName = "quariViaTest-" + Guid.NewGuid().ToString("N");
            var client = new Client(pipeName);
            // With no server on the new name, the client reports none running.
            Assert.False(client.IsServerRunning());

            CommandLineMessage received = null;
            var server = new Server(pipeName);
            server.RegisterMessageHandler<CommandLineMessage>(message => received = message);
            server.RegisterMessageHandler<IsCliRequest, IsCliResponse>(request => new IsCliResponse { IsCli = true });
            server.Start();
            try
            {
                Assert.True(client.IsServerRunning());
                client.Send(new CommandLineMessage { CmdLine = new CliParameters { Profile = "Studio", SaveAs = "x.jpg" } });
                // No handler is registered for Unexpected.
                client.Send(new Unexpected());
                Assert.True(client.SendAndReceive<IsCliRequest, IsCliResponse>(new IsCliRequest()).IsCli);
            }
            finally
            {
                // Stopped in finally so that a failing assertion does not leave the pipe name in
                // use.
                server.Stop();
            }

            // the Send was handled before the request that followed it
            var cmdLine = Assert.IsType<CliParameters>(received.CmdLine);
            Assert.Equal("Studio", cmdLine.Profile);
            Assert.Equal("x.jpg", cmdLine.SaveAs);
            Assert.Equal(1, Unexpected.Built); // the server builds only the types that it handles
            // After Stop the client must find no server on the name.
            Assert.False(client.IsServerRunning());
        }

        public class Unexpected
        {
            /// <summary>
            /// Counts every construction in the process; the client's own new Unexpected() accounts
            /// for the expected 1.
            /// </summary>
            public static int Built;

            public Unexpected()
            {
                Built++;
            }
        }

        [Fact]
        public void StopEndsTheListenerAndFreesThePipeName()
        {
            string pipeName = "quariViaTest-" + Guid.NewGuid().ToString("N");
            var client = new Client(pipeName);
            var first = new Server(pipeName);
            first.RegisterMessageHandler<IsCliRequest, IsCliResponse>(request => new IsCliResponse { IsCli = true });
            first.Start();
            Assert.True(client.SendAndReceive<IsCliRequest, IsCliResponse>(new IsCliRequest()).IsCli);

            var watch = Stopwatch.StartNew();
            first.Stop();
            // A Stop that blocks for 2 seconds or more fails the test.
            Assert.True(watch.ElapsedMilliseconds < 2000, "Stop waited for a listener that did not end");

            // A second server with no handlers on the same name; the client seeing it running
            // proves the first server released the name.
            var second = new Server(pipeName);
            second.Start();
            try
            {
                Assert.True(client.IsServerRunning());
            }
            finally
            {
                second.Stop();
            }
        }
    }
}
