/*
 * Byte transport contract: write a whole buffer, or read an exact count.
 */
namespace Mars.quariVia.Ps.Camera.Sys.LibUsbPtp
{
    internal interface IPTPTransport
    {
        void Write(byte[] buffer);
        byte[] ReadExactly(uint length);
    }
}
