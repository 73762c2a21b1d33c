// Stand-in for the CAD host's data-model API: Polyloop, a closed loop of points of the energy model.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class Polyloop : APIObject
    {
        private readonly List<XYZ> m_points;

        public Polyloop(IList<XYZ> points) => m_points = new List<XYZ>(points);

        public IList<XYZ> GetPoints() => new List<XYZ>(m_points);
    }
}
