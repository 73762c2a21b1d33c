/*
 * Wraps Revit's VertexStreamPositionColored. AddVertex unwraps the given adapter to a Revit
 * VertexPositionColored through ToRevit and appends it to the wrapped stream.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexStreamPositionColored" />
[ExcludeFromCodeCoverage]
public class VertexStreamPositionColoredAdapter(VertexStreamPositionColored instance)
    : RevitAdapter<VertexStreamPositionColored>(instance), IVertexStreamPositionColored
{
    /// <inheritdoc />
    public void AddVertex(IVertexPositionColored vertex)
    {
        Instance.AddVertex(vertex.ToRevit<VertexPositionColored>());
    }
}
