/*
 * Minimal view of an item: folder flag, name, relative path and optional workspace path.
 */
namespace Autodesk.Revit.Issues.Management.DesktopConnector;

public interface IItemFacade
{
    bool IsFolder { get; }
    string Name { get; }

    string RelativePath { get; }
    string? WorkspacePath { get; }
}
