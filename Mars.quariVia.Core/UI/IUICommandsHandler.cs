/*
 * Extends the capture commands with a camera-settings toggle and an UpdateAeAf call with its
 * enabled flag.
 */
using Mars.Common.Tools;

namespace Mars.quariVia.Core.UI
{
    public interface IUICommandsHandler : ICaptureCommandsHandler
    {
        void ToggleCameraSettings();

        void UpdateAeAf();

        bool IsUpdateAeAfEnabled { get; }
    }
}
