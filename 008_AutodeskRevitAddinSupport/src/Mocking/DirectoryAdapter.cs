/*
 * Implements IDirectory by forwarding directly to System.IO.Directory, so directory creation and
 * existence checks can be replaced in tests.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class DirectoryAdapter : IDirectory
    {
        /// <summary>
        /// Returns the DirectoryInfo for the path whether it was just created or already existed.
        /// </summary>
        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }
    }
}
