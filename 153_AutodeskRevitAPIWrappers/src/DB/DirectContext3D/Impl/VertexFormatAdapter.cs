using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexFormat" />
[ExcludeFromCodeCoverage]
public class VertexFormatAdapter(VertexFormat instance) : RevitAdapter<VertexFormat>(instance), IVertexFormat
{
    /// <inheritdoc />
    public bool IsValid() => Instance.IsValid();
}
