/*
 * Declares directory creation and existence checks so they can be substituted in tests.
 */
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IDirectory
    {
        DirectoryInfo CreateDirectory(string path);
        bool Exists(string path);
    }
}
