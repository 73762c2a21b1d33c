/*
 * An item as seen through the adapter: its id, drive id, whether it is on the server, optional
 * workspace path, folder flag, name and relative path.
 */
using System;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.Item"/>.
/// </summary>
internal interface IItemAdapter
{
    IItemIdAdapter Id { get; }
    Guid DriveId { get; }
    bool IsOnServer { get; }
    string? WorkspacePath { get; }
    bool IsFolder { get; }
    string Name { get; }
    string RelativePath { get; }
}
