using System.Drawing;
using System.Windows.Forms;
using Mars.quariVia.Ps.Camera;

namespace Mars.quariVia.Ps.Gui
{
	/// <summary>
	/// A window with the camera's parameters (zoom, resolution, white balance, flash...), shown by <see cref="CameraSettingsUI"/>.
	/// </summary>
	public interface ICameraSettingsForm
	{
		/// <summary>
		/// Shows the parameters of the given camera and sends the user's changes to it.
		/// </summary>
		void SetCamera(AbstractCamera camera);

		/// <summary>
		/// Locks or unlocks the parameters against changes by the user (the admin lock).
		/// </summary>
		void SetLocked(bool locked);

		/// <summary>
		/// CameraSettingsUI subscribes to this event by name through reflection. It does the same
		/// for a Disposed event that this interface lacks. Renaming either event fails only at run
		/// time.
		/// </summary>
		event FormClosedEventHandler FormClosed;

		Point Location { get; set; }

		bool Visible { get; set; }

		void Show();

		void Close();
	}
}
