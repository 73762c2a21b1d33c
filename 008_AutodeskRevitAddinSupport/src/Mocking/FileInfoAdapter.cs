/*
 * Wraps a FileInfo and exposes only its short name and full path through IFileInfo.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class FileInfoAdapter : IFileInfo
    {
        private readonly FileInfo _fileInfo;

        public FileInfoAdapter(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        /// <summary>
        /// Name is the file name with extension but no directory, while FullName below holds the
        /// absolute path.
        /// </summary>
        public string Name => _fileInfo.Name;        

        public string FullName => _fileInfo.FullName;
    }
}
