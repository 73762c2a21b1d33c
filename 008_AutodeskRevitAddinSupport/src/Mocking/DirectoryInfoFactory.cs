/*
 * Creates IDirectoryInfo instances from a path by wrapping a new DirectoryInfo in a
 * DirectoryInfoAdapter.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class DirectoryInfoFactory : IDirectoryInfoFactory
    {
        public IDirectoryInfo Create(string path)
        {
            // Constructing a DirectoryInfo does not require the directory to exist; errors surface
            // later, when files are listed.
            var directoryInfo = new DirectoryInfo(path);
            var directoryInfoAdapter = new DirectoryInfoAdapter(directoryInfo);
            return directoryInfoAdapter;
        }
    }
}
