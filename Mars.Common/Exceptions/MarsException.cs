using System;

namespace Mars.Common.Exceptions
{
    /// <summary>
    /// An error of the application that it reports to the user and goes on.
    /// </summary>
    public class MarsException : Exception
    {
        public MarsException()
        {
        }

        public MarsException(string message)
            : base(message)
        {
        }

        public MarsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A folder could not be created.
    /// </summary>
    public class DirectoryCreateException : MarsException
    {
        public DirectoryCreateException(string path, Exception innerException)
            : base(string.Format("Cannot create the folder \"{0}\": {1}", path, innerException.Message), innerException)
        {
        }
    }
}
