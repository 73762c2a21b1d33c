/*
 * Wraps Revit's VertexStreamPositionNormalColored. AddVertex passes the vertex to Check.IsNotNull,
 * unwraps it to a Revit VertexPositionNormalColored through ToRevit, and appends it to the wrapped
 * stream.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexStreamPositionNormalColored" />
[ExcludeFromCodeCoverage]
public class VertexStreamPositionNormalColoredAdapter(VertexStreamPositionNormalColored instance)
    : RevitAdapter<VertexStreamPositionNormalColored>(instance), IVertexStreamPositionNormalColored
{
    /// <inheritdoc />
    public void AddVertex(IVertexPositionNormalColored vertexPositionNormalColored)
    {
        Check.IsNotNull(vertexPositionNormalColored);

        // ToRevit must yield a VertexPositionNormalColored; its generic constraint only requires a
        // class.
        Instance.AddVertex(vertexPositionNormalColored.ToRevit<VertexPositionNormalColored>());
    }
}
