/*
 * Classifies a PTP transaction by its data phase: send, get, or none.
 */
namespace Mars.quariVia.Ps.Camera.Sys
{
    internal enum PtpActionType
    {
        SENDDATA,
        GETDATA,
        NODATA
    }
}
