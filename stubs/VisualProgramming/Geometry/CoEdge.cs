// Stand-in for the visual-programming host's geometry library: CoEdge, an edge as one loop uses it.
namespace Autodesk.DesignScript.Geometry
{
    public class CoEdge
    {
        internal CoEdge(Edge edge) => Edge = edge;

        public Edge Edge { get; }
    }
}
