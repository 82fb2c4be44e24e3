/*
 * Turns a parsed command line, received as a message, into calls on the message handler and the
 * profiles service. The calls come in a fixed order: activate, apply profile, window mode, TWAIN
 * mode, then shutdown. Both dependencies are Lazy, so neither is created until a flag needs it.
 */
using System;

using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Profiles;

namespace Mars.quariVia.Core.Messaging
{
	internal class CommandLineMessageDispatcher : ICommandLineMessageDispatcher, IService
	{
		private readonly Lazy<IMessageHandler> handler;
		private readonly Lazy<IProfilesService> profilesService;
		
		public CommandLineMessageDispatcher(Lazy<IMessageHandler> handler, Lazy<IProfilesService> profilesService)
		{
			this.handler = handler;
			this.profilesService = profilesService;
		}

		public void Dispatch(CommandLineMessage message)
		{
			// Activation is skipped when shutdown is also requested.
			if(message.CmdLine.Activate && !message.CmdLine.Shutdown)
			{
				handler.Value.Activate();
			}

			if(!string.IsNullOrEmpty(message.CmdLine.Profile))
			{
				profilesService.Value.Apply(message.CmdLine.Profile);
			}

			if(message.CmdLine.WindowMode != WindowMode.Default)
			{
				bool compact = message.CmdLine.WindowMode == WindowMode.Compact;
				handler.Value.SetCompactMode(compact);
			}

			// TWAIN mode is set only when no activation was asked for.
			bool useSilentMode = !message.CmdLine.Activate;

			if (message.CmdLine.Twain)
			{
				if(useSilentMode)
				{
					handler.Value.SetTwainMode();
				}
			}

			if (message.CmdLine.Shutdown)
			{
				handler.Value.Shutdown();
			}
		}
	}
}
