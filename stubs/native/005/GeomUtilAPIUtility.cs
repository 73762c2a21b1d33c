// Stand-in for the CAD host's native core compiled into part 005: GeomUtilAPIUtility, the geometry module's checks on proxy arguments.
using Autodesk.Revit.Proxy.DB;

internal static class GeomUtilAPIUtility
{
    /// <summary>
    /// True when no curve of the array is a helix. The stand-in curve arrays carry no native
    /// curves, so none of them can be helical.
    /// </summary>
    internal static bool hasNoHelicalCurves(CurveArrArrayProxy curveLoops) => true;
}
