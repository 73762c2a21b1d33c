/*
 * Reads version metadata for a file path and returns it wrapped in a FileVersionInfoAdapter.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "This is a thin wrapper")]
    public class FileVersionInfoFactory : IFileVersionInfoFactory
    {
        public IFileVersionInfo GetVersionInfo(string path)
        {
            return new FileVersionInfoAdapter(FileVersionInfo.GetVersionInfo(path));
        }
    }
}
