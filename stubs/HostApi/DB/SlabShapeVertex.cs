// Stand-in for the CAD host's data-model API: SlabShapeVertex, a vertex of a floor's edited shape.
namespace Autodesk.Revit.DB
{
    public class SlabShapeVertex : APIObject
    {
        public XYZ Position { get; internal set; }
    }
}
