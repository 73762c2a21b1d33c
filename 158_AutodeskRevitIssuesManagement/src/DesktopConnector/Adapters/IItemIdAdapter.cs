using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.ItemId"/>.
/// </summary>
internal interface IItemIdAdapter
{
    /// <summary>
    /// Returns the underlying library id for calls to the service.
    /// </summary>
    ItemId Unwrap();
}
