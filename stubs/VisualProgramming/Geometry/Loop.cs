// Stand-in for the visual-programming host's geometry library: Loop, a closed chain of a face's edges.
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class Loop
    {
        internal Loop(Curve[] curves, bool isExternal)
        {
            CoEdges = curves.Select(c => new CoEdge(new Edge(c))).ToArray();
            IsExternal = isExternal;
        }

        public CoEdge[] CoEdges { get; }

        public bool IsExternal { get; }
    }
}
