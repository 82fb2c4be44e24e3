using System.Drawing;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Draws an overlay over the picture of a control.
    /// </summary>
    public delegate void DrawOverlay(Graphics graphics);
}
