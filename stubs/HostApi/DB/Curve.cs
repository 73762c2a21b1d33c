// Stand-in for the CAD host's data-model API: Curve, a parametric curve that is bound to a parameter range or unbound.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        private protected double m_start, m_end;

        public bool IsBound { get; private set; } = true;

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
