// Stand-in for the visual-programming host's geometry library: Vertex, a corner of a face.
namespace Autodesk.DesignScript.Geometry
{
    public class Vertex
    {
        internal Vertex(Point point) => PointGeometry = point;

        public Point PointGeometry { get; }
    }
}
