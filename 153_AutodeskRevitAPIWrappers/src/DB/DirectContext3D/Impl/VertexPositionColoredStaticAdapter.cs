/*
 * Exposes Revit's static VertexPositionColored.GetSizeInFloats through an instance interface, so
 * callers get the per-vertex float count from an injectable object.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexPositionColored"/>
[ExcludeFromCodeCoverage]
public class VertexPositionColoredStaticAdapter : IVertexPositionColoredStatic
{
    /// <inheritdoc />
    public int GetSizeInFloats()
    {
        return VertexPositionColored.GetSizeInFloats();
    }
}
