/*
 * Error codes that PsCamera sets before disposing itself, or None.
 */
namespace Mars.quariVia.Ps.Camera
{
    public enum CameraError
    {
        None,
        FatalError,
        IncorrectMode,
        NotEnoughDiskSpace,
        OldPSModule,
        LowBatteryLevel
    }
}
