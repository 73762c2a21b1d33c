using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <summary>
/// Looks the transforms of a 2D viewable up in the cloud.
/// </summary>
public interface ITwoDimensionalViewableTransformsLookup : IExpensiveLookup<TwoDimensionalViewableTransformsLookupArgs, TwoDimensionalViewableTransforms>
{
}
