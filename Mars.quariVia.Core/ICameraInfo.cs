/*
 * Describes an available camera by display name and identifier.
 */
namespace Mars.quariVia.Core
{
    public interface ICameraInfo
    {
        string Name { get; }
        string ID { get; }
    }
}
