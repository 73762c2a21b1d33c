using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexBuffer" />
[ExcludeFromCodeCoverage]
public class IndexBufferAdapter(IndexBuffer instance) : RevitAdapter<IndexBuffer>(instance), IIndexBuffer
{
    /// <inheritdoc />
    public bool IsValid() => Instance.IsValid();

    /// <inheritdoc />
    public IIndexStreamLine GetIndexStreamLine() => new IndexStreamLineAdapter(Instance.GetIndexStreamLine());

    /// <inheritdoc />
    public IIndexStreamTriangle GetIndexStreamTriangle() => new IndexStreamTriangleAdapter(Instance.GetIndexStreamTriangle());

    /// <inheritdoc />
    public void Map(int sizeInShortInts) => Instance.Map(sizeInShortInts);

    /// <inheritdoc />
    public void Unmap() => Instance.Unmap();
}
