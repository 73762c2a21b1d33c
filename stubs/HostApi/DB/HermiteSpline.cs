// Stand-in for the CAD host's data-model API: HermiteSpline, a smooth curve through points; the stand-in runs straight between them, its parameter the length along it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HermiteSpline : Curve
    {
        private List<XYZ> m_points;

        public IList<XYZ> ControlPoints => m_points.ToList();

        public bool IsPeriodic { get; private set; }

        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic) => Create(controlPoints, periodic, null);

        /// <summary>
        /// The tangents argument is ignored in this stub: each end takes the direction of its
        /// straight first or last segment. The host's spline instead uses the given start and end
        /// tangents to shape its ends.
        /// </summary>
        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic, HermiteSplineTangents tangents)
        {
            if (controlPoints == null || controlPoints.Count < 2)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A spline needs two points or more.", "controlPoints");
            var spline = new HermiteSpline { m_points = controlPoints.ToList() };
            if (periodic) spline.m_points.Add(controlPoints[0]);
            spline.IsPeriodic = periodic;
            spline.MakeBound(0, Enumerable.Range(1, spline.m_points.Count - 1).Sum(i => spline.m_points[i].DistanceTo(spline.m_points[i - 1])));
            return spline;
        }

        private protected override double ParameterScale => 1.0;

        private protected override (XYZ point, XYZ first, XYZ second) EvaluateAll(double parameter)
        {
            for (int i = 1; ; i++)
            {
                XYZ a = m_points[i - 1], b = m_points[i];
                double length = a.DistanceTo(b);
                if (parameter <= length || i == m_points.Count - 1)
                {
                    XYZ direction = length > 0 ? b.Subtract(a).Divide(length) : XYZ.Zero;
                    return (a.Add(direction.Multiply(parameter)), direction, XYZ.Zero);
                }
                parameter -= length;
            }
        }

        private protected override double NearestParameter(XYZ point)
        {
            double best = double.MaxValue, bestParameter = 0, start = 0;
            for (int i = 1; i < m_points.Count; i++)
            {
                XYZ a = m_points[i - 1], b = m_points[i];
                double length = a.DistanceTo(b);
                double t = length > 0 ? System.Math.Clamp(point.Subtract(a).DotProduct(b.Subtract(a)) / length, 0, length) : 0;
                double distance = (length > 0 ? a.Add(b.Subtract(a).Multiply(t / length)) : a).DistanceTo(point);
                if (distance < best) (best, bestParameter) = (distance, start + t);
                start += length;
            }
            return bestParameter;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            var spline = (HermiteSpline)Clone();
            spline.m_points = m_points.Select(transform.OfPoint).ToList();
            return spline;
        }
    }
}
