// Stand-in for the CAD host's data-model API: Curve, a parametric curve that is bound to a parameter range or unbound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        private protected double m_start, m_end;

        public bool IsBound { get; private set; } = true;

        /// <summary>The curve's reference when it comes from an element's geometry, else null.</summary>
        public Reference Reference { get; internal set; }

        public double Length => IsBound ? (m_end - m_start) * ParameterScale : double.PositiveInfinity;

        public double ApproximateLength => Length;

        /// <summary>The length of one unit of the raw parameter.</summary>
        private protected abstract double ParameterScale { get; }

        public double GetEndParameter(int index) => index switch
        {
            0 => m_start,
            1 => m_end,
            _ => throw new Exceptions.ArgumentOutOfRangeException(new Exceptions.FunctionId(), "index")
        };

        public XYZ GetEndPoint(int index) => IsBound
            ? Evaluate(GetEndParameter(index))
            : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The curve is unbound.");

        public Curve Clone() => (Curve)MemberwiseClone();

        public double ComputeRawParameter(double normalizedParameter) => m_start + normalizedParameter * (m_end - m_start);

        public double ComputeNormalizedParameter(double rawParameter) => (rawParameter - m_start) / (m_end - m_start);

        /// <summary>Points along the curve: a line's two ends, else 16 equal steps.</summary>
        public IList<XYZ> Tessellate() => Enumerable.Range(0, this is Line ? 2 : 17).Select(i => Evaluate(this is Line ? i : i / 16.0, true)).ToList();

        /// <summary>The distance from the point to the curve within its bounds.</summary>
        public double Distance(XYZ point) => Project(point).Distance;

        /// <summary>The nearest points of the two curves (one pair; within the curves' bounds as asked): found from 64 steps along this curve, refined by projection.</summary>
        public void ComputeClosestPoints(Curve otherCurve, bool withinThisCurveBounds, bool withinOtherCurveBounds, bool returnAllCriticalPoints, ref IList<ClosestPointsPairBetweenTwoCurves> resultList)
        {
            Curve first = Clone(), second = otherCurve.Clone();
            if (!withinThisCurveBounds && first is Line) first.MakeUnbound();
            if (!withinOtherCurveBounds && second is Line) second.MakeUnbound();
            double best = double.MaxValue, bestParameter = m_start;
            for (int i = 0; i <= 64; i++)
            {
                double parameter = ComputeRawParameter(i / 64.0);
                double distance = second.Project(Evaluate(parameter)).Distance;
                if (distance < best) (best, bestParameter) = (distance, parameter);
            }
            for (int i = 0; i < 20; i++)
            {
                IntersectionResult onSecond = second.Project(Evaluate(bestParameter));
                double next = first.Project(onSecond.XYZPoint).Parameter;
                if (Math.Abs(next - bestParameter) < 1.0e-12) break;
                bestParameter = next;
            }
            IntersectionResult other = second.Project(Evaluate(bestParameter));
            resultList = new List<ClosestPointsPairBetweenTwoCurves>
            {
                new ClosestPointsPairBetweenTwoCurves(Evaluate(bestParameter), bestParameter, other.XYZPoint, other.Parameter)
            };
        }

        public void MakeBound(double startParameter, double endParameter)
        {
            m_start = startParameter;
            m_end = endParameter;
            IsBound = true;
        }

        public void MakeUnbound() => IsBound = false;

        /// <summary>The point at the raw parameter, and the first and second derivatives there.</summary>
        private protected abstract (XYZ point, XYZ first, XYZ second) EvaluateAll(double parameter);

        /// <summary>The raw parameter of the curve point nearest to the point, ignoring the bounds.</summary>
        private protected abstract double NearestParameter(XYZ point);

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>The same curve run the other way; the stand-in reverses lines.</summary>
        public Curve CreateReversed() => this is Line && IsBound ? Line.CreateBound(GetEndPoint(1), GetEndPoint(0))
            : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The stand-in reverses bound lines only.");

        private XYZ Evaluate(double parameter) => EvaluateAll(parameter).point;

        public XYZ Evaluate(double parameter, bool normalized) => Evaluate(normalized ? m_start + parameter * (m_end - m_start) : parameter);

        public virtual Curve CreateOffset(double offsetDist, XYZ referenceVector) =>
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "This curve cannot be offset.");

        /// <summary>The same, with the points where the curves meet as results (the parameter is this curve's).</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            CurveIntersectResult result = CurveIntersectResult.Compute(this, curve);
            resultArray = new IntersectionResultArray();
            foreach (CurveOverlapPoint point in result.GetOverlaps() ?? new List<CurveOverlapPoint>())
                resultArray.Append(new IntersectionResult(point.Point, Project(point.Point).Parameter, 0));
            return result.Result;
        }

        /// <summary>The points where two lines or arcs meet within their bounds (Overlap), or Disjoint; coincident curves are Equal.</summary>
        public CurveIntersectResult Intersect(Curve curve, CurveIntersectResultOption resultOption) => CurveIntersectResult.Compute(this, curve);

        /// <summary>The nearest point within the bounds (an end point when the nearest lies outside them).</summary>
        public IntersectionResult Project(XYZ point)
        {
            double parameter = NearestParameter(point);
            if (IsBound && (parameter < m_start || parameter > m_end))
            {
                parameter = Evaluate(m_start).DistanceTo(point) <= Evaluate(m_end).DistanceTo(point) ? m_start : m_end;
            }

            XYZ nearest = Evaluate(parameter);
            return new IntersectionResult(nearest, parameter, nearest.DistanceTo(point));
        }

        /// <summary>Point (Origin) and derivatives (BasisX, BasisY) at the parameter; a normalized parameter runs from 0 to 1 over the bounds.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double range = normalized ? m_end - m_start : 1.0;
            var (point, first, second) = EvaluateAll(normalized ? m_start + parameter * range : parameter);
            Transform derivatives = Transform.Identity;
            derivatives.Origin = point;
            derivatives.BasisX = first.Multiply(range);
            derivatives.BasisY = second.Multiply(range * range);
            derivatives.BasisZ = XYZ.Zero;
            return derivatives;
        }
    }
}
