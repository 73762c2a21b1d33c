/*
 * Wraps a native edge and converts its tessellation points into a list of XYZ adapters, keeping
 * the native point order.
 */
using System.Linq;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IEdge" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class EdgeAdapter : RevitAdapter<Autodesk.Revit.DB.Edge>, IEdge
{
    public EdgeAdapter(Autodesk.Revit.DB.Edge instance)
        : base(instance)
    { }

    /// <inheritdoc />
    public IList<IXYZ> Tessellate()
    {
        return Instance.Tessellate().Select(x => new XYZAdapter(x)).Cast<IXYZ>().ToList();
    }
}
