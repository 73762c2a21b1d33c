// Stand-in for the alignment geometry engine: VCurve, one element of a vertical profile in the (distance along, elevation) plane: a grade line or a parabola.
using System;

namespace Aec.AlignmentCLR
{
    public class VCurve
    {
        private double m_x0, m_y0, m_x1, m_g0, m_g1;

        public VCurve()
        {
        }

        internal VCurve(double x0, double y0, double x1, double startGrade, double endGrade)
        {
            m_x0 = x0;
            m_y0 = y0;
            m_x1 = x1;
            m_g0 = startGrade;
            m_g1 = endGrade;
        }

        internal double StartDistance => m_x0;
        internal double EndDistance => m_x1;

        internal void CopyFrom(VCurve other)
        {
            m_x0 = other.m_x0; m_y0 = other.m_y0; m_x1 = other.m_x1; m_g0 = other.m_g0; m_g1 = other.m_g1;
        }

        private double Grade(double t) => m_g0 + (m_g1 - m_g0) * t;

        internal double ElevationAt(double distance)
        {
            double u = distance - m_x0, length = m_x1 - m_x0;
            return m_y0 + m_g0 * u + (m_g1 - m_g0) * u * u / (2 * length);
        }

        internal double GradeAt(double distance) => Grade((distance - m_x0) / (m_x1 - m_x0));

        /// <summary>The parameter (0 at the start, 1 at the end) of a point on the curve; false when the point is off it.</summary>
        public bool GetParamAtPoint(Vec2d point, ref double param, Vec2d unused)
        {
            double t = (point.X - m_x0) / (m_x1 - m_x0);
            if (Math.Abs(ElevationAt(point.X) - point.Y) > 1.0e-6)
                return false;
            param = t;
            return true;
        }

        public bool GetTangent(double param, Vec2d tangent)
        {
            double g = Grade(param), n = Math.Sqrt(1 + g * g);
            tangent.X = 1 / n;
            tangent.Y = g / n;
            return true;
        }

        /// <summary>The unit normal, the tangent turned a quarter to the left (upwards on a level grade).</summary>
        public bool GetNormal(double param, Vec2d normal)
        {
            var tangent = new Vec2d();
            GetTangent(param, tangent);
            normal.X = -tangent.Y;
            normal.Y = tangent.X;
            return true;
        }
    }
}
