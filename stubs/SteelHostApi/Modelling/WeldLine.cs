// Stand-in for the steel host's modelling API: a weld along a line of points.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class WeldLine : WeldPattern
    {
        private readonly List<Point3d> m_points = new List<Point3d>();

        public WeldLine(Point3d[] points)
        {
            foreach (Point3d p in points) m_points.Add(new Point3d(p));
            for (int i = 0; i + 1 < m_points.Count; i++) Length += m_points[i].DistanceTo(m_points[i + 1]);
        }

        /// <summary>The weld's points (the same line on either side).</summary>
        public void GetWeldPoints(out Point3d[] points, eSeamPosition side)
        {
            points = m_points.ConvertAll(p => new Point3d(p)).ToArray();
        }
    }
}
