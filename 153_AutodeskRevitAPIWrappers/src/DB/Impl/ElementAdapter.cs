/*
 * Concrete element wrapper over a plain native Element, which DocumentAdapter uses for
 * non-material elements.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ElementAdapter : ElementAdapterBase<Autodesk.Revit.DB.Element>
{
    public ElementAdapter(Autodesk.Revit.DB.Element instance)
        : base(instance)
    {
    }
}
