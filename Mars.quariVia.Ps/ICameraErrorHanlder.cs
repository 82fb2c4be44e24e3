/*
 * Contract for handling a CameraError, given a callback yielding manual exposure support; exposes
 * a message and a reconnect flag.
 */
using System;
using Mars.quariVia.Ps.Camera;
using static Mars.quariVia.Ps.Camera.ParametersData;

namespace Mars.quariVia.Ps
{
    public interface ICameraErrorHanlder
    {
        bool NeedsReconnect { get; }
        String Message { get; }
        void HandleError(CameraError error, Func<ManualExpositionSupportLevel> manualExpositionType);
    }
}
