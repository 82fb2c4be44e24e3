/*
 * Supplies a full file name through an out parameter, returning whether one was obtained.
 */
namespace Mars.quariVia.Core.Processing
{
    public interface IFileNameProvider
    {
        bool GetFileName(out string fullFileName);
    }
}
