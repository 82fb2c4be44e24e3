/*
 * Dialog that edits the stored background-correction settings. It fills its controls from them
 * when created, and on Apply or OK it writes them back, saves them and raises SettingsChanged.
 * Cancel only closes, so changes applied earlier stay saved.
 */
using System;
using System.Windows.Forms;
using BackgroundCorrection;
using BackgroundCorrection.Properties;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Processors
{
	public partial class BackgroundCorrectionOptionsForm : Form
	{
		readonly Settings settings;

		public BackgroundCorrectionOptionsForm(Settings settings)
		{
			InitializeComponent();
			this.settings = settings;
			// Presets must be loaded before ReadFromSettings, or setting SelectedItem finds no
			// matching item.
			InitPresets();
			ReadFromSettings();
		}

		void InitPresets()
		{
			cmbPreset.Items.AddRange(CorrectionPreset.Presets.ToObjectArray());
		}

		void ReadFromSettings()
		{
			chkProcessingEnabled.Checked = settings.Enabled;
			grpProcessingMode.Enabled = settings.Enabled;
			rbNormalization.Checked = settings.Mode == BackgroundCorrectionMode.Auto;
			rbWhitebalance.Checked = settings.Mode == BackgroundCorrectionMode.ByPreset;
			cmbPreset.SelectedItem = CorrectionPreset.FindByName(settings.Preset);
			chkProcessOnPreview.Checked = settings.ProcessPreview;
		}

		void ApplySettings()
		{
			settings.Enabled = chkProcessingEnabled.Checked;
			// Two modes exist here: normalization checked means Auto, and anything else means
			// ByPreset.
			settings.Mode = rbNormalization.Checked ? BackgroundCorrectionMode.Auto : BackgroundCorrectionMode.ByPreset;
			settings.Preset = ((CorrectionPreset)cmbPreset.SelectedItem).Name;
			settings.ProcessPreview = chkProcessOnPreview.Checked;
			settings.Save();
			SettingsChanged();
		}

		/// <summary>
		/// Starts with an empty handler, so ApplySettings can raise the event without a null check.
		/// </summary>
		public event Action SettingsChanged = () => { };

		void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		void btnOk_Click(object sender, EventArgs e)
		{
			ApplySettings();
			Close();
		}

		void btnApply_Click(object sender, EventArgs e)
		{
			ApplySettings();
		}

		void chkProcessingEnabled_CheckedChanged(object sender, EventArgs e)
		{
			grpProcessingMode.Enabled = chkProcessingEnabled.Checked;
		}

		/// <summary>
		/// This is wired only to rbNormalization, but it also fires when choosing white balance
		/// unchecks that button, so the preset list follows both radios.
		/// </summary>
		void CorrectionModeChanged(object sender, EventArgs e)
		{
			cmbPreset.Enabled = rbWhitebalance.Checked;
		}
	}
}
