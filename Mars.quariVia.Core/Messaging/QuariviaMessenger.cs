/*
 * Lets one process detect another process already serving a pipe whose name comes from the
 * lowercased product name, forward its command line to that process, and ask whether it runs in
 * CLI mode. Start opens the server side and registers two handlers: one passes received command
 * lines to the dispatcher, the other answers CLI queries with this instance's flag. Stop tears the
 * server down. The client-side calls build a fresh client on every call and do not need Start.
 */
using System;
using Mars.Common.Logging;
using Mars.Common.Messaging;
using Mars.quariVia.Core.CommandLine;

namespace Mars.quariVia.Core.Messaging
{
    class QuariviaMessenger : IQuariviaMessenger, IMessageListener
    {
        private readonly bool isCli;
        private readonly ICommandLineMessageDispatcher commandLineDispatcher;
        private Server server;

        public string PipeName { get; private set; }

        public bool IsStarted { get { return server != null; } }

        public QuariviaMessenger(string productName, bool isCli, ICommandLineMessageDispatcher commandLineDispatcher)
        {
            this.isCli = isCli;

            this.commandLineDispatcher = commandLineDispatcher;
            // Lowercasing makes product names that differ only in case share one pipe.
            this.PipeName = string.Format("idphotocapture-{0}", productName.ToLower());
        }

        public bool IsSecondaryInstance()
        {
            return GetClient().IsServerRunning();
        }

        public void SendCommandLine(CommandLineParameters cmdLine)
        {
            GetClient().Send(new CommandLineMessage { CmdLine = cmdLine });
        }

        public bool RequestIsCli()
        {
            var client = GetClient();
            var response = client.SendAndReceive<IsCliRequest, IsCliResponse>(new IsCliRequest());
            return response.IsCli;
        }

        private Client GetClient()
        {
            return new Client(this.PipeName);
        }

        public void Start()
        {
            server = new Server(this.PipeName);
            server.RegisterMessageHandler<CommandLineMessage>(commandLineDispatcher.Dispatch);
            server.RegisterMessageHandler<IsCliRequest, IsCliResponse>(_ => new IsCliResponse { IsCli = isCli});
            server.Start();
        }

        /// <summary>
        /// Needs a prior Start, since it uses server directly; clearing the field afterwards makes
        /// IsStarted report false.
        /// </summary>
        public void Stop() 
        {
            server.Stop();
            server = null;
        }
    }
}
