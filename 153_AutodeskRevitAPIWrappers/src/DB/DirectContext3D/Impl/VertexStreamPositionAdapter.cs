/*
 * Wraps Revit's VertexStreamPosition. AddVertex passes its argument to Check.IsNotNull, unwraps it
 * to a Revit VertexPosition via ToRevit, and appends it to the wrapped stream.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexStreamPosition" />
[ExcludeFromCodeCoverage]
public class VertexStreamPositionAdapter(VertexStreamPosition instance) : RevitAdapter<VertexStreamPosition>(instance),
    IVertexStreamPosition
{
    /// <inheritdoc />
    public void AddVertex(IVertexPosition vertex)
    {
        Check.IsNotNull(vertex);

        Instance.AddVertex(vertex.ToRevit<VertexPosition>());
    }
}
