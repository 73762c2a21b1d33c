using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Maps a <see cref="Item"/> to the corresponding <see cref="Result"/>. This is particularly
/// useful for bulk operations where the results need to be compared against the inputs to
/// see which inputs failed.
/// <para/>
/// Effectively a replication of the <see cref="Autodesk.DesktopConnector.API.PermanentIdToItemResult"/>.
/// </summary>
internal interface IPermanentIdToItemResultAdapter
{
    /// <summary>
    /// Check Result before using Item for this input.
    /// </summary>
    Result Result { get; }
    IItemAdapter Item { get; }
}
