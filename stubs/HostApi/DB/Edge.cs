// Stand-in for the CAD host's data-model API: Edge, held as its points.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly List<XYZ> m_points;

        public Edge(IEnumerable<XYZ> points) => m_points = points.ToList();

        public IList<XYZ> Tessellate() => m_points.ToList();
    }
}
