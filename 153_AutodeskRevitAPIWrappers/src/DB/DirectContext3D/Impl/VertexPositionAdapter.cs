using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IVertexPosition" />
[ExcludeFromCodeCoverage]
public class VertexPositionAdapter(VertexPosition instance) : RevitAdapter<VertexPosition>(instance), IVertexPosition;
