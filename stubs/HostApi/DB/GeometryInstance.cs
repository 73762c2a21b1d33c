// Stand-in for the CAD host's data-model API: GeometryInstance, a family symbol's geometry placed by a transform.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            SymbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public GeometryElement SymbolGeometry { get; }

        public Transform Transform { get; }
    }
}
