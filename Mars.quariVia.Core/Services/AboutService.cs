/*
 * Shows a modal About box with the program's icon, centered over the main window.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.quariVia.Core.Controls;

namespace Mars.quariVia.Core.Services
{
	/// <summary>
	/// Shows the About box over the main window.
	/// </summary>
	internal class AboutService : IAboutService
	{
		private readonly Icon icon;
		private readonly Form mainForm;

		public AboutService(Icon icon, Form mainForm)
		{
			this.icon = icon;
			this.mainForm = mainForm;
		}

		public void Show()
		{
			// The using block disposes the form once ShowDialog returns.
			using (var form = new AboutForm(icon))
			{
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowDialog(mainForm);
			}
		}
	}
}
