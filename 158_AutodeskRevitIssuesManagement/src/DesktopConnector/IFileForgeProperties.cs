/*
 * Cloud identifiers for a file: hub, item, project, parent and version ids, the version number,
 * and an optional full path.
 */
namespace Autodesk.Revit.Issues.Management.DesktopConnector;

public interface IFileForgeProperties
{
    string? FullPath { get; }
    string ForgeHubId { get; }
    string ForgeItemId { get; }
    string ForgeProjectId { get; }
    string ForgeParentId { get; }
    string ForgeVersionId { get; }
    long ForgeVersionNumber { get; }
}
