// Stand-in for the steel automation COM library: a body modeler for a box-shaped body (a beam's section box along its length).
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class AstModelerClass : IAstModeler
    {
        private readonly CS3d m_CS;
        private readonly double[] m_Min, m_Max;

        /// <summary>The body is the box [min, max] in the given coordinate system.</summary>
        public AstModelerClass(CS3d cs, double[] min, double[] max) { m_CS = cs; m_Min = min; m_Max = max; }

        /// <summary>Where the line (unbounded both ways through its origin) enters and leaves the box.</summary>
        public IPoint3dArray intersectWithLine(ILine3d inLine)
        {
            var toLocal = m_CS.Matrix3d.Inverse;
            var o = new Point3dClass(); o.setFrom(inLine.Origin); o.TransformBy(toLocal);
            var d = new Vector3dClass(); d.setFrom(inLine.Direction); d.TransformBy(toLocal);
            double[] p = { o.x, o.y, o.z }, v = { d.x, d.y, d.z };
            double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(v[i]) < 1e-12)
                {
                    if (p[i] < m_Min[i] || p[i] > m_Max[i]) return new Point3dArray();
                    continue;
                }
                double a = (m_Min[i] - p[i]) / v[i], b = (m_Max[i] - p[i]) / v[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            var hits = new Point3dArray();
            if (t0 > t1) return hits;
            foreach (double t in t1 - t0 < 1e-12 ? new[] { t0 } : new[] { t0, t1 })
            {
                var h = new Point3dClass();
                h.Create(inLine.Origin.x + inLine.Direction.x * t, inLine.Origin.y + inLine.Direction.y * t, inLine.Origin.z + inLine.Direction.z * t);
                hits.Add(h);
            }
            return hits;
        }
    }
}
