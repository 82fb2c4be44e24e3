using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.UI
{
	/// <summary>
	/// Represents a panel with buttons. This panel could show or hide buttons.
	/// </summary>
	public class CommandsPanel : UserControl
	{
		/// <summary>
		/// HideButtons raises this to 40 * 1.5 = 60, and ShowButtons puts it back to 40.
		/// </summary>
		private const int DefaultCommandHeight = 40;
		private const double HeightChange = 1.5;

		private int commandDistance;
		private int commandHeight;
		private bool borderedButtons;
		private IContainer components;

		/// <summary>
		/// Padding 10 puts the first button at (10, 10).
		/// </summary>
		public CommandsPanel()
		{
			InitializeComponent();
			Padding = new Padding(10);
			commandDistance = 6;
			commandHeight = DefaultCommandHeight;
		}

		#region Settings

		/// <summary>
		/// Gets or sets the distance between command buttons.
		/// </summary>
		/// <value>The distance.</value>
		[DefaultValue(6)]
		[Description("Distance between command buttons.")]
		public int CommandDistance
		{
			get { return commandDistance; }
			set
			{
				// Returning early on an unchanged value avoids a needless relayout.
				if (commandDistance == value) return;
				commandDistance = value;
				RepositionButtons();
			}
		}

		/// <summary>
		/// Gets or sets the height of the command button.
		/// </summary>
		/// <value>The height of the command element.</value>
		[DefaultValue(DefaultCommandHeight)]
		[Description("Command button height.")]
		public int CommandHeight
		{
			get { return commandHeight; }
			set
			{
				if (commandHeight == value) return;
				commandHeight = value;
				RepositionButtons();
			}
		}

		/// <summary>
		/// Gets or sets the borded buttons.
		/// </summary>
		/// <value><c>true</c> value if buttons should be drawn with borders; otherwice, <c>false</c>.</value>
		public bool BorderedButtons
		{
			get { return borderedButtons; }
			set
			{
				if (borderedButtons == value) return;
				borderedButtons = value;
				UpdateButtonsBorders();
			}
		}

		private void UpdateButtonsBorders()
		{
			// Buttons created later pick up the current value in NewCommandLink.
			Controls.OfType<CommandLink>().ForEach(x => x.Bordered = BorderedButtons);
		}

		#endregion

		#region Buttons logic

		/// <summary>
		/// Repositions visible buttons
		/// </summary>
		public void RepositionButtons()
		{
			SuspendLayout();
			// The index counts visible buttons only, so hidden buttons leave no gap in the column.
			Controls.OfType<CommandLink>()
				.Where(x => x.Visible)
				.ForEach(PositionButton);
			ResumeLayout(true);
		}

		private void PositionButton(Control button, int index)
		{
			button.Left = Padding.Left;
			// With padding 10, height 40 and distance 6, index 2 lands at 10 + 46 * 2 = 102.
			button.Top = Padding.Top + (CommandHeight + CommandDistance) * index;
			button.Width = 158;
			button.Height = CommandHeight;
		}

		private CommandLink NewCommandLink(String text, EventHandler handler)
		{
			var commandLink = new CommandLink {
				Font = new Font("Tahoma", 9.0f, GraphicsUnit.Point),
				HeaderText = text,
				DescriptionText = "",
				Bordered = borderedButtons
			};
			// Controls.Count is read before the Add, so it equals the new button's index among all
			// children.
			PositionButton(commandLink, Controls.Count);
			if (handler != null)
				commandLink.Click += handler;
			return commandLink;
		}

		/// <summary>
		/// Adds panel button with a given text and handler.
		/// </summary>
		public void AddPanelButton(string text, EventHandler handler, Action<CommandLink> callback)
		{
			var commandLink = NewCommandLink(text, handler);
			Controls.Add(commandLink);
			// The callback runs after the Add, so the button already has its parent.
			if (callback != null) {
				callback(commandLink);
			}
		}

		/// <summary>
		/// Makes given buttons visible.
		/// </summary>
		/// <param name="buttons">The buttons.</param>
		public void ShowButtons(params CommandLink[] buttons)
		{
			SuspendLayout();
			buttons.ForEach(x => x.Visible = true);
			// The field is set directly, bypassing the setter, so the layout runs exactly once
			// below.
			if (commandHeight != DefaultCommandHeight) {
				commandHeight = DefaultCommandHeight;
			}
			RepositionButtons();
			ResumeLayout();
			Refresh();
		}

		/// <summary>
		/// Makes given buttons invisible.
		/// </summary>
		/// <param name="buttons">The buttons.</param>
		public void HideButtons(params CommandLink[] buttons)
		{
			SuspendLayout();
			buttons.ForEach(x => x.Visible = false);
			// The height is scaled only from the default, so repeated hides stay at 60 instead of
			// compounding. A custom height is left as it is here, but ShowButtons resets it to 40.
			if (commandHeight == DefaultCommandHeight) {
				commandHeight = (int)(commandHeight * HeightChange);
			}
			RepositionButtons();
			ResumeLayout();
			Refresh();
		}

		#endregion

		#region Vs code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	}
}
