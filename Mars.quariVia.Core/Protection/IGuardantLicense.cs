/*
 * Checks for a license by program identifier byte, returning whether one was obtained.
 */
namespace Mars.quariVia.Core.Protection
{
    public interface IGuardantLicense
    {
        bool GetLicense(byte ProgId);
    }
}
