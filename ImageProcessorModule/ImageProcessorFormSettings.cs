/*
 * Keeps the processing window's position in Settings.Default.ProcessingWindowLocation for the base
 * form-state logic. Size and window state return null and ignore writes, so location is the only
 * value stored.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.FormState;
using ImageProcessorModule.Properties;

namespace ImageProcessorModule
{
	public class ImageProcessorFormSettings : FormStateSettings
    {
		public ImageProcessorFormSettings(ISaveableForm form)
			:
			base(form)
		{
		}

		protected override Point SavedLocation
		{
			get { return Settings.Default.ProcessingWindowLocation; }
			set { Settings.Default.ProcessingWindowLocation = value; }
		}

		// Return null instead of size and formstate, because they are fixed by the client
		protected override Size? SavedSize
		{
			get { return null; }
			set { }
		}

		protected override FormWindowState? SavedWindowsState
		{
			get { return null; }
			set { }
		}

		protected override void SaveSettings()
		{
			// Saves the whole Settings object, not just the window location.
			Settings.Default.Save();
		}
	}
}
