/*
 * Instance wrapper around the static VertexPositionNormalColored.GetSizeInFloats, letting callers
 * request the per-vertex float count through IVertexPositionNormalColoredStatic.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="VertexPositionNormalColored" />
[ExcludeFromCodeCoverage]
public class VertexPositionNormalColoredStaticAdapter : IVertexPositionNormalColoredStatic
{
    /// <inheritdoc />
    public int GetSizeInFloats()
    {
        return VertexPositionNormalColored.GetSizeInFloats();
    }
}
