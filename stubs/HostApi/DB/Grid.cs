// Stand-in for the CAD host's data-model API: Grid, a datum line placed along its curve.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        public Curve Curve => (Location as LocationCurve)?.Curve;
    }
}
