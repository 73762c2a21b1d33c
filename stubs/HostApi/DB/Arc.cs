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

        /// <summary>The arc from the first end to the second through the point between them.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            // The centre is where the perpendicular bisectors of the two chords meet, in the arc's plane.
            XYZ a = end0, b = pointOnArc, c = end1;
            XYZ ab = b.Subtract(a), ac = c.Subtract(a);
            XYZ normal = ab.CrossProduct(ac);
            if (normal.IsZeroLength())
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The points are on a line.", "pointOnArc");
            XYZ center = a.Add(normal.CrossProduct(ab).Multiply(ac.DotProduct(ac)).Add(ac.CrossProduct(normal).Multiply(ab.DotProduct(ab))).Divide(2 * normal.DotProduct(normal)));
            XYZ x = a.Subtract(center).Normalize();
            XYZ y = normal.Normalize().CrossProduct(x);
            double Angle(XYZ p)
            {
                XYZ d = p.Subtract(center);
                double angle = Math.Atan2(d.DotProduct(y), d.DotProduct(x));
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }
            return new Arc(center, a.DistanceTo(center), 0, Angle(c), x, y);
        }

        /// <summary>An arc in the plane, its angles measured from the plane's X axis.</summary>
        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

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
