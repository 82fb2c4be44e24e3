/*
 * Reports the preview frame size and the live view size.
 */
using System.Drawing;

namespace Mars.quariVia.Core.UI
{
    public interface IPreviewContainer
    {
        Size PreviewFrameSize { get; }
        Size LiveViewSize { get; }
    }
}
