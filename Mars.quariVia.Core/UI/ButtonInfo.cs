using System;
using Mars.Common.Controls;

namespace Mars.quariVia.Core.UI
{
	/// <summary>
	/// Represents a button with its event handlers
	/// </summary>
	public class ButtonInfo
	{
		/// <summary>
		/// The three values match the parameters of CommandsPanel.AddPanelButton. Configure
		/// receives the created CommandLink, and any of the three may be null.
		/// </summary>
		public ButtonInfo(string caption, EventHandler handler, Action<CommandLink> configure)
		{
			Caption = caption;
			Handler = handler;
			Configure = configure;
		}

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption { get; private set; }

		/// <summary>
		/// Gets the handler.
		/// </summary>
		/// <value>The handler.</value>
		public EventHandler Handler { get; private set; }

		/// <summary>
		/// Gets the configuration action.
		/// </summary>
		/// <value>Configuration action.</value>
		public Action<CommandLink> Configure { get; private set; }
	}
}
