// Stand-in for the CAD host's data-model API: Arc, a circular curve; its parameter is the angle from its X axis.
using System;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Center = center;
            Radius = radius;
            XDirection = xAxis.Normalize();
            YDirection = yAxis.Normalize();
            MakeBound(startAngle, endAngle);
        }

        public XYZ Center { get; private set; }

        public double Radius { get; private set; }

        public XYZ XDirection { get; private set; }

        public XYZ YDirection { get; private set; }

        public XYZ Normal => XDirection.CrossProduct(YDirection);

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            radius <= 0 || startAngle >= endAngle
                ? throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The radius or the angles are not valid.", "radius")
                : new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

        private protected override double ParameterScale => Radius;

        private protected override (XYZ point, XYZ first, XYZ second) EvaluateAll(double angle)
        {
            XYZ radial = XDirection.Multiply(Math.Cos(angle)).Add(YDirection.Multiply(Math.Sin(angle)));
            XYZ tangent = XDirection.Multiply(-Math.Sin(angle)).Add(YDirection.Multiply(Math.Cos(angle)));
            return (Center.Add(radial.Multiply(Radius)), tangent.Multiply(Radius), radial.Multiply(-Radius));
        }

        /// <summary>The angle of the point seen from the center, taken in the turn that starts at the start angle.</summary>
        private protected override double NearestParameter(XYZ point)
        {
            XYZ v = point.Subtract(Center);
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection));
            while (angle < m_start) angle += 2 * Math.PI;
            while (angle >= m_start + 2 * Math.PI) angle -= 2 * Math.PI;
            return angle;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            var arc = (Arc)Clone();
            arc.Center = transform.OfPoint(Center);
            arc.XDirection = transform.OfVector(XDirection).Normalize();
            arc.YDirection = transform.OfVector(YDirection).Normalize();
            return arc;
        }

        /// <summary>The arc moved by the distance along the tangent crossed with the reference vector: outwards when the vector is the arc's normal.</summary>
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            var arc = (Arc)Clone();
            arc.Radius = Radius + (referenceVector.DotProduct(Normal) >= 0 ? offsetDist : -offsetDist);
            return arc;
        }
    }
}
