// Stand-in for the steel host's modeler: a solid, here the box a beam's section sweeps along its axis (local x along the axis, y across, z up).
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modeler
{
    public class Body
    {
        private readonly Point3d m_origin;
        private readonly Vector3d[] m_axes;
        private readonly double[] m_min;
        private readonly double[] m_max;

        public Body(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis, double[] min, double[] max)
        {
            m_origin = origin;
            m_axes = new[] { new Vector3d(xAxis).Normalize(), new Vector3d(yAxis).Normalize(), new Vector3d(zAxis).Normalize() };
            m_min = min;
            m_max = max;
        }

        /// <summary>Where the line (between its set points, or unbounded) enters and leaves the box.</summary>
        public bool IntersectWith(Line3d line, out Point3d[] points)
        {
            Vector3d d = line.Direction;
            Vector3d o = line.Origin.Subtract(m_origin);
            double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                double od = o.DotProduct(m_axes[i]), dd = d.DotProduct(m_axes[i]);
                if (Math.Abs(dd) < 1e-12)
                {
                    if (od < m_min[i] || od > m_max[i]) { points = new Point3d[0]; return false; }
                    continue;
                }
                double a = (m_min[i] - od) / dd, b = (m_max[i] - od) / dd;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            if (t0 > t1) { points = new Point3d[0]; return false; }
            var hits = new List<Point3d> { new Point3d(line.Origin).Add(new Vector3d(d).Multiply(t0)) };
            if (t1 - t0 > 1e-9) hits.Add(new Point3d(line.Origin).Add(new Vector3d(d).Multiply(t1)));
            points = hits.ToArray();
            return true;
        }
    
        /// <summary>The box's eight corners (x fastest, then y, then z).</summary>
        public Point3d[] GetCorners()
        {
            var corners = new Point3d[8];
            for (int i = 0; i < 8; i++)
            {
                double x = (i & 1) == 0 ? m_min[0] : m_max[0], y = (i & 2) == 0 ? m_min[1] : m_max[1], z = (i & 4) == 0 ? m_min[2] : m_max[2];
                corners[i] = new Point3d(m_origin).Add(new Vector3d(m_axes[0]).Multiply(x)).Add(new Vector3d(m_axes[1]).Multiply(y)).Add(new Vector3d(m_axes[2]).Multiply(z));
            }
            return corners;
        }
}
}
