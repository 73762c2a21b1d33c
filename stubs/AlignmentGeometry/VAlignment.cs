// Stand-in for the alignment geometry engine: VAlignment, a vertical profile: grade elements along the horizontal distance.
using System.Collections.Generic;

namespace Aec.AlignmentCLR
{
    public class VAlignment
    {
        internal readonly List<VCurve> m_curves = new List<VCurve>();

        public StatusCode GetCurveAtDistance(double distance, VCurve curve)
        {
            foreach (VCurve c in m_curves)
            {
                if (distance >= c.StartDistance - 1.0e-9 && distance <= c.EndDistance + 1.0e-9)
                {
                    curve.CopyFrom(c);
                    return StatusCode.Success;
                }
            }
            return StatusCode.Error_OutOfRange;
        }

        internal double ElevationAt(double distance, out double grade)
        {
            VCurve c = m_curves.Find(v => distance <= v.EndDistance + 1.0e-9) ?? m_curves[m_curves.Count - 1];
            grade = c.GradeAt(distance);
            return c.ElevationAt(distance);
        }
    }
}
