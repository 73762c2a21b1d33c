using System;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.Drive"/>.
/// </summary>
internal interface IDriveAdapter
{
    /// <summary>
    /// Drive identifier used in drive-scoped lookups.
    /// </summary>
    Guid Id { get; }
    string DriveType { get; }
    /// <summary>
    /// Null when the drive has no root item.
    /// </summary>
    IItemAdapter? Root { get; }
}
