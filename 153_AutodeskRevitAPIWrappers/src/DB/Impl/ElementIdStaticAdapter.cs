/*
 * Each read of InvalidElementId wraps the native invalid id in a new adapter.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ElementIdStaticAdapter : IElementIdStatic
{
    public IElementId InvalidElementId => new ElementIdAdapter(Autodesk.Revit.DB.ElementId.InvalidElementId);
}
