/*
 * Handler for Worker's NextFrame; each call receives its own bitmap clone.
 */
namespace Mars.quariVia.Core.Processing
{
    public delegate void WorkerResultHandler(System.Drawing.Bitmap frame);
}
