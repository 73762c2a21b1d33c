// Stand-in for the visual-programming host's geometry library: Circle.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class Circle : CircularCurve
    {
        private Circle(Point center, double radius, Vector normal, Vector xAxis) : base(center, radius, normal, xAxis, 2 * Math.PI)
        {
        }

        public static Circle ByCenterPointRadiusNormal(Point centerPoint, double radius, Vector normal) => new Circle(centerPoint, radius, normal, Plane.AnyPerpendicular(normal));

        public override bool IsClosed => true;

        public override Curve Reverse() => new Circle(_center, _radius, _normal.Reverse(), _xAxis);

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new Circle(point(_center), _radius, vector(_normal), vector(_xAxis));

        public override string ToString() => FormattableString.Invariant($"Circle(Normal = {_normal}, CenterPoint = {_center}, Radius = {_radius:0.000})");
    }
}
