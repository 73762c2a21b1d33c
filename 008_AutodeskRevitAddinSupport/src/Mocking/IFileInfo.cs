/*
 * Declares a file's short name and full path.
 */
namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IFileInfo
    {
        string Name { get; }
        string FullName { get; }
    }
}
