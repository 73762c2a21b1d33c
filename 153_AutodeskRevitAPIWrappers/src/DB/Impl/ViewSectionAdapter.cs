using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewSection" />
[ExcludeFromCodeCoverage]
public class ViewSectionAdapter(ViewSection instance) : ViewAdapterBase<ViewSection>(instance), IViewSection;
