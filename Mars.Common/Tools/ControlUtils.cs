/*
 * Sets the Enabled state of any number of controls at once; an empty list changes nothing.
 */
using System.Windows.Forms;

namespace Mars.Common.Tools
{
    public static class ControlUtils
    {
        public static void EnableControls(bool enable, params Control[] controls)
        {
            foreach (Control control in controls)
            {
                control.Enabled = enable;
            }
        }
    }
}
