// Stand-in for the CAD host's data-model API: MultiplanarOption, which curves of a multiplanar bar are taken.
namespace Autodesk.Revit.DB.Structure
{
    public enum MultiplanarOption
    {
        IncludeAllMultiplanarCurves = 0,
        IncludeOnlyPlanarCurves = 1,
    }
}
