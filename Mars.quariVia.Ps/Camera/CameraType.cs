/*
 * Camera model identifiers; PsCamera passes one, through CameraInfo.CameraType, to
 * CamBase.InitParams to build its parameter data.
 */
namespace Mars.quariVia.Ps.Camera
{
    public enum CameraType
    {
        A495,
        SX130,
        A800,
        SX150,
        A2200,
        SX40,
        A810,
        A4000,
        SX160,
        SX500,
        A1400,
        SX170,
        SX510,
        G15,
        IXUS145,
        SX400,
        SX520,
        IXUS160,
        SX410,
        IXUS170
    }
}
