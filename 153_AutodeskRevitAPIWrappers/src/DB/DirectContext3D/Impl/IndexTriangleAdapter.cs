using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexTriangle" />
[ExcludeFromCodeCoverage]
public class IndexTriangleAdapter(IndexTriangle instance) : RevitAdapter<IndexTriangle>(instance), IIndexTriangle;
