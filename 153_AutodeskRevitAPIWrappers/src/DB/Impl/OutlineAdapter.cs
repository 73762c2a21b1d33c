/*
 * Read-only wrapper over a Revit Outline. The flags pass straight through, while the minimum and
 * maximum points are wrapped in a new adapter on each read.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class OutlineAdapter(Outline instance) : RevitAdapter<Outline>(instance), IOutline
{
    public bool IsEmpty => Instance.IsEmpty;

    public bool IsValidObject => Instance.IsValidObject;

    public IXYZ MaximumPoint => new XYZAdapter(Instance.MaximumPoint);

    public IXYZ MinimumPoint => new XYZAdapter(Instance.MinimumPoint);
}
