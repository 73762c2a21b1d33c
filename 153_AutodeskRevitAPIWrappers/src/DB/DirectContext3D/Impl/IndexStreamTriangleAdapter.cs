/*
 * Passes index triangles to a wrapped host IndexStreamTriangle, taking each one as an
 * IIndexTriangle wrapper and handing the host its unwrapped IndexTriangle.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexStreamTriangle" />
[ExcludeFromCodeCoverage]
public class IndexStreamTriangleAdapter(IndexStreamTriangle instance) : RevitAdapter<IndexStreamTriangle>(instance), IIndexStreamTriangle
{
    /// <inheritdoc />
    public void AddTriangle(IIndexTriangle triangle)
    {
        // The argument is checked first, since ToRevit is called on it next.
        Check.IsNotNull(triangle);
        Instance.AddTriangle(triangle.ToRevit<IndexTriangle>());
    }
}
