// Stand-in for the CAD host's data-model API: SpatialElement, a bounded region of a model (room, space, area).
namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        public string Number { get; set; } = "";

        public double Area { get; set; }
    }
}
