using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewDrafting" />
[ExcludeFromCodeCoverage]
public class ViewDraftingAdapter(ViewDrafting instance) : ViewAdapterBase<ViewDrafting>(instance), IViewDrafting;
