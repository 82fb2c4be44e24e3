using System;
using System.IO;

namespace Mars.Common.Tools
{
    /// <summary>
    /// A file of its own in the temporary folder, deleted when disposed if it is still there.
    /// </summary>
    public class TempFile : IDisposable
    {
        private readonly string path;

        public TempFile()
        {
            path = System.IO.Path.GetTempFileName();
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
            IOUtils.TryDeleteFile(path);
        }
    }
}
