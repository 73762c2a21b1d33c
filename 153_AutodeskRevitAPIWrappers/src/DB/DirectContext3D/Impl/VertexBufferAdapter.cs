using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexBuffer" />
[ExcludeFromCodeCoverage]
public class VertexBufferAdapter(VertexBuffer instance) : RevitAdapter<VertexBuffer>(instance), IVertexBuffer
{
    /// <inheritdoc />
    public void Dispose() => Instance.Dispose();

    /// <inheritdoc />
    public IVertexStreamPosition GetVertexStreamPosition() => new VertexStreamPositionAdapter(Instance.GetVertexStreamPosition());

    /// <inheritdoc />
    public IVertexStreamPositionColored GetVertexStreamPositionColored() =>
        new VertexStreamPositionColoredAdapter(Instance.GetVertexStreamPositionColored());

    /// <inheritdoc />
    public IVertexStreamPositionNormalColored GetVertexStreamPositionNormalColored() =>
        new VertexStreamPositionNormalColoredAdapter(Instance.GetVertexStreamPositionNormalColored());

    /// <inheritdoc />
    public bool IsValid() => Instance.IsValid();

    /// <inheritdoc />
    public void Map(int sizeInFloats) => Instance.Map(sizeInFloats);

    /// <inheritdoc />
    public void Unmap() => Instance.Unmap();
}
