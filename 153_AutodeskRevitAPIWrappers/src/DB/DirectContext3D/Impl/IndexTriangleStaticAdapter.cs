using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexTriangleStatic" />
[ExcludeFromCodeCoverage]
public class IndexTriangleStaticAdapter : IIndexTriangleStatic
{
    /// <inheritdoc />
    public int GetSizeInShortInts() => IndexTriangle.GetSizeInShortInts();
}
