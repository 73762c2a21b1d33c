using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <summary>
/// Looks the viewables of a version up in the cloud.
/// </summary>
public interface IViewableIdentifiersLookup : IExpensiveLookup<ViewableIdentifiersLookupArgs, IReadOnlyCollection<ViewableIdentifier>>
{
}
