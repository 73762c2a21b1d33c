/*
 * Implements IFile by forwarding each call to System.IO.File, except OpenForReadSync, which builds
 * a FileStream tuned for one forward pass over the file.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class FileAdapter : IFile
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// FileShare.ReadWrite lets other handles keep reading and writing the file while it is
        /// open, a buffer size of 1 turns off FileStream's own buffering, and SequentialScan hints
        /// to the OS to read ahead.
        /// </summary>
        public Stream OpenForReadSync(string path)
        {
            // optimized for streaming
            // https://stackoverflow.com/a/53057718
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite,
                bufferSize: 1, FileOptions.SequentialScan);
        }
    }
}
