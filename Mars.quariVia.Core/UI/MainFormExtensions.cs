using System.Drawing;
using System.Windows.Forms;

namespace Mars.quariVia.Core.UI
{
	public static class MainFormExtensions
	{
		/// <summary>
		/// Makes the window's minimum size the one that leaves the child at least its minimum size.
		/// Returns the part of the window's size that the child does not take.
		/// </summary>
		public static Size SetMinimumSizeByChild(this IMainForm form, Control child, Size minChildSize)
		{
			// Window 842x563 with a child of 650x490 leaves 192x73. A minimum child of 300x200
			// then gives a minimum window of 492x273.
			var sizeWithoutChild = new Size(form.Size.Width - child.Width, form.Size.Height - child.Height);
			((Form)form).MinimumSize = sizeWithoutChild + minChildSize;
			return sizeWithoutChild;
		}
	}
}
