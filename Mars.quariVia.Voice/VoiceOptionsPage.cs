/*
 * Options page that mirrors the three voice settings into two check boxes and a number box.
 * LoadFromSettings copies the settings into the controls, SaveToSettings copies them back and
 * persists them with Save, and Reset changes only the controls, leaving the settings alone until
 * the next save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.Options;
using Mars.quariVia.Voice.Properties;

namespace Mars.quariVia.Voice
{
	/// <summary>
	/// The options page of the voice commands and the shooting countdown.
	/// </summary>
	public class VoiceOptionsPage : UserControl, IOptionPage
	{
		private CheckBox cbVoiceCommands;
		private CheckBox cbInformant;
		private Label lblInformantSeconds;
		private NumericUpDown numInformantSeconds;

		/// <summary>
		/// Initializes a new instance of the <see cref="VoiceOptionsPage"/> class.
		/// </summary>
		public VoiceOptionsPage()
		{
			InitializeComponent();
		}

		#region IOptionPage

		public string Caption
		{
			get { return "Voice"; }
		}

		public Control Control
		{
			get { return this; }
		}

		public int Index
		{
			get { return 30; }
		}

		public string ErrorText
		{
			get { return string.Empty; }
		}

		public string ApplyAfterRestartText
		{
			get { return string.Empty; }
		}

		public void LoadFromSettings()
		{
			cbVoiceCommands.Checked = Settings.Default.VoiceCommandsEnabled;
			cbInformant.Checked = Settings.Default.InformantEnabled;
			// The stored seconds must lie in the box's range of 1..10 set in InitializeComponent,
			// or assigning Value throws ArgumentOutOfRangeException.
			numInformantSeconds.Value = Settings.Default.InformantSeconds;
		}

		public void SaveToSettings()
		{
			// This assignment raises PropertyChanged, so QuariViaCommandListener starts or stops
			// listening right here, before Save runs.
			Settings.Default.VoiceCommandsEnabled = cbVoiceCommands.Checked;
			Settings.Default.InformantEnabled = cbInformant.Checked;
			Settings.Default.InformantSeconds = (int)numInformantSeconds.Value;
			Settings.Default.Save();
		}

		public void Reset()
		{
			cbVoiceCommands.Checked = false;
			cbInformant.Checked = false;
			numInformantSeconds.Value = 3;
		}

		#endregion

		/// <summary>
		/// Also runs when LoadFromSettings or Reset changes Checked, so the seconds box follows the
		/// loaded state; both start disabled to match an unchecked box.
		/// </summary>
		private void InformantCheckedChanged(object sender, EventArgs e)
		{
			lblInformantSeconds.Enabled = cbInformant.Checked;
			numInformantSeconds.Enabled = cbInformant.Checked;
		}

		private void InitializeComponent()
		{
			this.cbVoiceCommands = new CheckBox();
			this.cbInformant = new CheckBox();
			this.lblInformantSeconds = new Label();
			this.numInformantSeconds = new NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numInformantSeconds)).BeginInit();
			this.SuspendLayout();
			// cbVoiceCommands
			this.cbVoiceCommands.AutoSize = true;
			this.cbVoiceCommands.Location = new Point(12, 12);
			this.cbVoiceCommands.Text = "Capture by voice commands";
			// cbInformant
			this.cbInformant.AutoSize = true;
			this.cbInformant.Location = new Point(12, 40);
			this.cbInformant.Text = "Count down before shooting";
			this.cbInformant.CheckedChanged += new EventHandler(this.InformantCheckedChanged);
			// lblInformantSeconds
			this.lblInformantSeconds.AutoSize = true;
			this.lblInformantSeconds.Enabled = false;
			this.lblInformantSeconds.Location = new Point(29, 70);
			this.lblInformantSeconds.Text = "Countdown, seconds:";
			// numInformantSeconds
			this.numInformantSeconds.Enabled = false;
			this.numInformantSeconds.Location = new Point(160, 68);
			this.numInformantSeconds.Maximum = 10;
			this.numInformantSeconds.Minimum = 1;
			this.numInformantSeconds.Size = new Size(50, 20);
			this.numInformantSeconds.Value = 3;
			// VoiceOptionsPage
			this.Controls.Add(this.cbVoiceCommands);
			this.Controls.Add(this.cbInformant);
			this.Controls.Add(this.lblInformantSeconds);
			this.Controls.Add(this.numInformantSeconds);
			this.Size = new Size(360, 240);
			((System.ComponentModel.ISupportInitialize)(this.numInformantSeconds)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
