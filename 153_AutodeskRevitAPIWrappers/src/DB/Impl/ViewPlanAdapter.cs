using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewPlan" />
[ExcludeFromCodeCoverage]
public class ViewPlanAdapter(ViewPlan instance) : ViewAdapterBase<ViewPlan>(instance), IViewPlan;
