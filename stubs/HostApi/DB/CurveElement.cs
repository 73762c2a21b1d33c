// Stand-in for the CAD host's data-model API: CurveElement, an element drawn as a curve.
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        public Curve GeometryCurve => (Location as LocationCurve)?.Curve;

        public void SetGeometryCurve(Curve curve, bool overrideJoins) => Location = new LocationCurve(curve);
    }
}
