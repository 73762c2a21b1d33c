// Stand-in for the CAD host's data-model API: CurveElement, a model or sketch line element.
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; set; }
    }
}
