using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <summary>
/// Looks the data region of an account up in the cloud.
/// </summary>
public interface IRegionLookup : IExpensiveLookup<string, Region>
{
}
