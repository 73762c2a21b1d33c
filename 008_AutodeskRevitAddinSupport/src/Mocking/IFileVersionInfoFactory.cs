/*
 * Declares reading IFileVersionInfo for a file path.
 */
namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IFileVersionInfoFactory
    {
        IFileVersionInfo GetVersionInfo(string path);
    }
}
