using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewFamilyType" />
[ExcludeFromCodeCoverage]
public class ViewFamilyTypeAdapter(ViewFamilyType instance) : ElementAdapterBase<ViewFamilyType>(instance), IViewFamilyType
{
    /// <inheritdoc />
    public bool IsThreeDimensional => Instance.ViewFamily == ViewFamily.ThreeDimensional;
}
