using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexLine" />
[ExcludeFromCodeCoverage]
public class IndexLineAdapter(IndexLine instance) : RevitAdapter<IndexLine>(instance), IIndexLine;
