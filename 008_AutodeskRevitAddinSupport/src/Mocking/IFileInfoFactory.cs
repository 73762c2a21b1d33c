/*
 * Declares creating an IFileInfo for a given path.
 */
namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IFileInfoFactory
    {
        IFileInfo Create(string path);
    }
}
