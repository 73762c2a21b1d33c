/*
 * Declares creating an IDirectoryInfo for a given path.
 */
namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IDirectoryInfoFactory
    {
        IDirectoryInfo Create(string path);
    }
}
