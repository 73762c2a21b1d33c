using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// A bar's path as a chain of control points (world coordinates), made into a curve when the
    /// bar is added: a line through two points, else a spline through them all.
    /// </summary>
    public class FreeFormCurve
    {
        public List<XYZ> ControlPoints { get; set; } = new List<XYZ>();

        public static FreeFormCurve Create(IList<XYZ> controlPoints)
        {
            return new FreeFormCurve { ControlPoints = controlPoints.ToList() };
        }

        public static FreeFormCurve CreateBound(XYZ start, XYZ end)
        {
            return Create(new List<XYZ> { start, end });
        }

        /// <summary>The length of the polyline through the control points.</summary>
        public double ApproximateLength
        {
            get { return Enumerable.Range(1, System.Math.Max(0, ControlPoints.Count - 1)).Sum(i => ControlPoints[i].DistanceTo(ControlPoints[i - 1])); }
        }

        public XYZ GetEndPoint(int end)
        {
            return end == 0 ? ControlPoints[0] : ControlPoints[ControlPoints.Count - 1];
        }

        public Curve GetCurve()
        {
            return ControlPoints.Count == 2 ? Line.CreateBound(ControlPoints[0], ControlPoints[1]) : (Curve)HermiteSpline.Create(ControlPoints, false);
        }

        public IList<Curve> GetCurves()
        {
            return new List<Curve> { GetCurve() };
        }

        /// <summary>Replaces the control points by the given number of points evenly spread along the path, ends included.</summary>
        public void TransformControlPointsToSamplePoints(int count)
        {
            double length = ApproximateLength;
            ControlPoints = Enumerable.Range(0, count).Select(i => PointAt(count > 1 ? length * i / (count - 1) : 0)).ToList();
        }

        /// <summary>Replaces the control points by points from the start at the given spacings, one after another.</summary>
        public void TransformControlPointsToSamplePointsForCustomSpacing(int count, IList<double> spacings)
        {
            List<XYZ> points = new List<XYZ> { PointAt(0) };
            double along = 0;
            for (int i = 0; i < count - 1 && i < spacings.Count; i++)
            {
                along += spacings[i];
                points.Add(PointAt(along));
            }
            ControlPoints = points;
        }

        /// <summary>Replaces the control points by the given number of points a step apart, centred on the path.</summary>
        public void TransformControlPointsToSamplePointsForNWS(int count, double step)
        {
            double start = (ApproximateLength - step * (count - 1)) / 2;
            ControlPoints = Enumerable.Range(0, count).Select(i => PointAt(start + step * i)).ToList();
        }

        /// <summary>The point the distance along the polyline (clamped to its ends).</summary>
        private XYZ PointAt(double distance)
        {
            for (int i = 1; i < ControlPoints.Count; i++)
            {
                double segment = ControlPoints[i].DistanceTo(ControlPoints[i - 1]);
                if (distance <= segment || i == ControlPoints.Count - 1)
                {
                    double t = segment > 0 ? System.Math.Min(1, System.Math.Max(0, distance / segment)) : 0;
                    return ControlPoints[i - 1] + (ControlPoints[i] - ControlPoints[i - 1]) * t;
                }
                distance -= segment;
            }
            return ControlPoints[0];
        }
    }
}
