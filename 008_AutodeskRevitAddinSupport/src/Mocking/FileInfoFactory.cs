/*
 * Creates IFileInfo instances from a path by wrapping a new FileInfo, which does not require the
 * file to exist.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class FileInfoFactory : IFileInfoFactory
    {
        public IFileInfo Create(string path)
        {
            var fileInfo = new FileInfo(path);
            var fileInfoAdapter = new FileInfoAdapter(fileInfo);
            return fileInfoAdapter;
        }
    }
}
