// Stand-in for the visual-programming host's geometry library: Edge, a boundary curve of a face.
namespace Autodesk.DesignScript.Geometry
{
    public class Edge
    {
        internal Edge(Curve curve) => CurveGeometry = curve;

        public Curve CurveGeometry { get; }
    }
}
