using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Maps a string to the corresponding <see cref="Item"/>, wrapped with a <see cref="Result"/>.
/// <para/>
/// This is particularly useful for bulk operations where the results need to be compared against
/// the inputs to see which inputs failed.
/// <para/>
/// Effectively a replication of the <see cref="Autodesk.DesktopConnector.API.WorkspacePathToItemResult"/>.
/// </summary>
internal interface IWorkspacePathToItemResultAdapter
{
    /// <summary>
    /// Item is null when Result reports failure.
    /// </summary>
    Result Result { get; }
    IItemAdapter? Item { get; }
}
