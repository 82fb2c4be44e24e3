/*
 * Describes one camera by a display Name and an ID, which only derived classes can set; ToString
 * returns the Name.
 */
namespace Mars.quariVia.Core
{
    public class CameraInfoBase : ICameraInfo
    {
        public string Name
        {
            get; protected set;
        }

        public string ID
        {
            get; protected set;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
