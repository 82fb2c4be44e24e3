/*
 * Opens the background-correction options form as a modeless window over the main form and passes
 * it the stored settings. The callback runs each time the form saves them.
 */
using System;
using System.Windows.Forms;
using BackgroundCorrection.Properties;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core.Processors
{
	public class BackgroundCorrectionOptions : IBackgroundCorrectionOptions, IService
	{
		readonly IWin32Window owner;

		public BackgroundCorrectionOptions(IMainForm owner)
		{
			this.owner = owner as IWin32Window;
		}

		public void Show(Action applySettings)
		{
			var form = new BackgroundCorrectionOptionsForm(Settings.Default);
			form.SettingsChanged += applySettings;
			form.Show(owner);
		}
	}
}
