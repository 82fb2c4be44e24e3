using System.Drawing;
using System.Windows.Forms;
using Mars.Common.FormState;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.UI
{
	/// <summary>
	/// Keeps the main window's state, location and size in the core settings.
	/// </summary>
	public class MainFormSettings : FormStateSettings
	{
		public MainFormSettings(IMainForm form)
			: base(form)
		{
		}

		protected override Point SavedLocation
		{
			get { return Settings.Default.MainFormLocation; }
			set { Settings.Default.MainFormLocation = value; }
		}

		protected override Size? SavedSize
		{
			get { return Settings.Default.MainFormSize; }
			// A null size is stored as Size.Empty.
			set { Settings.Default.MainFormSize = value.GetValueOrDefault(); }
		}

		protected override FormWindowState? SavedWindowsState
		{
			get { return Settings.Default.MainFormWindowState; }
			// A null state is stored as the default FormWindowState, which is Normal.
			set { Settings.Default.MainFormWindowState = value.GetValueOrDefault(); }
		}

		protected override void SaveSettings()
		{
			Settings.Default.Save();
		}

		/// <summary>
		/// Keeps the window's current state, location and size until the settings are saved.
		/// </summary>
		public void StoreWindowProperties()
		{
			StoreFormState();
		}
	}
}
