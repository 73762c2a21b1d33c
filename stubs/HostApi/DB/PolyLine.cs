// Stand-in for the CAD host's data-model API: PolyLine, a chain of straight segments through points.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PolyLine : GeometryObject
    {
        private List<XYZ> m_points;

        public static PolyLine Create(IList<XYZ> coordinates) => new PolyLine { m_points = coordinates.ToList() };

        public int NumberOfCoordinates => m_points.Count;

        public IList<XYZ> GetCoordinates() => m_points.ToList();
    }
}
