// Stand-in for the CAD host's data-model API: Sketch, profile loops drawn on a sketch plane.
namespace Autodesk.Revit.DB
{
    public class Sketch : Element
    {
        public CurveArrArray Profile { get; set; } = new CurveArrArray();

        public SketchPlane SketchPlane { get; set; }
    }
}
