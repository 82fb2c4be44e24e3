/*
 * File-system helpers that turn failures into results callers can handle. Folder creation wraps
 * the expected errors in DirectoryCreateException, which keeps the path. File deletion logs a
 * warning and reports failure as false.
 */
using System;
using System.IO;
using Mars.Common.Exceptions;
using Mars.Common.Logging;

namespace Mars.Common.Tools
{
    public static class IOUtils
    {
        /// <summary>
        /// Creates the folder with its parents; throws <see cref="DirectoryCreateException"/> when it can't.
        /// </summary>
        public static void CreateDirectoryIfNotExists(string path)
        {
            // An existing folder returns at once.
            if (Directory.Exists(path))
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception e)
            {
                // Only path, rights, argument and I/O errors are wrapped with the path. Any other
                // exception is rethrown unchanged, keeping its stack.
                if (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    throw new DirectoryCreateException(path, e);
                }
                throw;
            }
        }

        public static string ChangeExtension(string fileName, string extension)
        {
            return Path.ChangeExtension(fileName, extension);
        }

        /// <summary>
        /// Deletes the file if it exists; false when it is there and can't be deleted.
        /// </summary>
        public static bool TryDeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // A missing file counts as success, as does one deleted here.
                return true;
            }
            catch (IOException e)
            {
                Log.WarnFormat("Cannot delete {0}: {1}", fileName, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.WarnFormat("Cannot delete {0}: {1}", fileName, e.Message);
            }
            // Reached only after a logged IOException or UnauthorizedAccessException; any other
            // exception propagates.
            return false;
        }
    }
}
