// Stand-in for the CAD host's data-model API: NurbSpline; the stand-in makes degree-1 splines (straight between the control points), its parameter the length along it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class NurbSpline : Curve
    {
        private List<XYZ> m_points;
        private List<double> m_lengths;

        public int Degree { get; private set; } = 1;

        public bool isRational => false;

        public IList<XYZ> CtrlPoints => m_points.ToList();

        /// <summary>Clamped knots: the length at each control point, the first and last repeated.</summary>
        public IList<double> Knots => new[] { m_lengths[0] }.Concat(m_lengths).Concat(new[] { m_lengths[^1] }).ToList();

        public IList<double> Weights => m_points.Select(p => 1.0).ToList();

        /// <summary>The spline through the hermite spline's control points.</summary>
        public static NurbSpline Create(HermiteSpline hermiteSpline)
        {
            var spline = new NurbSpline { m_points = hermiteSpline.ControlPoints.ToList(), m_lengths = new List<double> { 0 } };
            for (int i = 1; i < spline.m_points.Count; i++)
                spline.m_lengths.Add(spline.m_lengths[i - 1] + spline.m_points[i].DistanceTo(spline.m_points[i - 1]));
            spline.MakeBound(0, spline.m_lengths[^1]);
            return spline;
        }

        private protected override double ParameterScale => 1.0;

        private protected override (XYZ point, XYZ first, XYZ second) EvaluateAll(double parameter)
        {
            int i = 1;
            while (i < m_points.Count - 1 && parameter > m_lengths[i]) i++;
            XYZ a = m_points[i - 1], b = m_points[i];
            double length = m_lengths[i] - m_lengths[i - 1];
            XYZ direction = length > 0 ? b.Subtract(a).Divide(length) : XYZ.Zero;
            return (a.Add(direction.Multiply(parameter - m_lengths[i - 1])), direction, XYZ.Zero);
        }

        private protected override double NearestParameter(XYZ point) =>
            Enumerable.Range(0, 65).Select(k => m_lengths[^1] * k / 64.0).OrderBy(t => EvaluateAll(t).point.DistanceTo(point)).First();

        public override Curve CreateTransformed(Transform transform)
        {
            var spline = (NurbSpline)Clone();
            spline.m_points = m_points.Select(transform.OfPoint).ToList();
            return spline;
        }
    }
}
