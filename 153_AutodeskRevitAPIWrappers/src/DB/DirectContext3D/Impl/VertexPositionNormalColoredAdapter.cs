/*
 * Wraps a Revit VertexPositionNormalColored vertex. GetSizeInFloats reads the static per-type
 * size, so every instance returns the same value whatever vertex it wraps.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexPositionNormalColored"/>
[ExcludeFromCodeCoverage]
public class VertexPositionNormalColoredAdapter : RevitAdapter<VertexPositionNormalColored>, IVertexPositionNormalColored
{
    /// <inheritdoc />
    public VertexPositionNormalColoredAdapter(VertexPositionNormalColored instance)
        : base(instance)
    {
    }

    /// <inheritdoc />
    public int GetSizeInFloats()
    {
        return VertexPositionNormalColored.GetSizeInFloats();
    }
}
