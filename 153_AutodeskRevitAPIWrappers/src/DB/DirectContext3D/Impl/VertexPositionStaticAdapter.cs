/*
 * Instance wrapper around the static VertexPosition.GetSizeInFloats, giving callers the per-vertex
 * float size of position-only vertices through an interface.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexPositionStatic" />
[ExcludeFromCodeCoverage]
public class VertexPositionStaticAdapter : IVertexPositionStatic
{
    /// <inheritdoc />
    public int GetSizeInFloats()
    {
        return VertexPosition.GetSizeInFloats();
    }
}
