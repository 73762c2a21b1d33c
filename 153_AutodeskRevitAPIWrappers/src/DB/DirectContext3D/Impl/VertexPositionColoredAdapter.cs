using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexPositionColored"/>
[ExcludeFromCodeCoverage]
public class VertexPositionColoredAdapter(VertexPositionColored instance)
    : RevitAdapter<VertexPositionColored>(instance), IVertexPositionColored
{
}
