using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.FormState
{
    /// <summary>
    /// A form whose window state, location and size are kept between runs.
    /// </summary>
    public interface ISaveableForm
    {
        FormWindowState WindowState { get; set; }

        Point Location { get; set; }

        Size Size { get; set; }
    }
}
