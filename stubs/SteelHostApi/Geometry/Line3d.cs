// Stand-in for the steel host's managed API: an unbounded line through a point along a direction.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Line3d : Curve3d
    {
        public Line3d()
        {
            Origin = new Point3d();
            Direction = new Vector3d(1, 0, 0);
        }

        public Line3d(Point3d point, Vector3d direction)
        {
            Origin = new Point3d(point);
            Direction = new Vector3d(direction);
        }

        public Line3d(Point3d from, Point3d to) : this(from, to.Subtract(from))
        {
        }

        public Point3d Origin { get; private set; }
        public Vector3d Direction { get; private set; }

        public Point3d PointOnLine => Origin;

        public Line3d Set(Point3d from, Point3d to) => Set(from, to.Subtract(from));

        public Line3d Set(Point3d point, Vector3d direction)
        {
            Origin = new Point3d(point);
            Direction = new Vector3d(direction);
            return this;
        }

        /// <summary>The line's point on the plane; false when the line runs parallel to it.</summary>
        public bool IntersectWith(Plane plane, ref Point3d intersection)
        {
            double denom = Direction.DotProduct(plane.Normal);
            if (System.Math.Abs(denom) < 1e-12) return false;
            double t = plane.PointOnPlane.Subtract(Origin).DotProduct(plane.Normal) / denom;
            intersection = new Point3d(Origin).Add(new Vector3d(Direction).Multiply(t));
            return true;
        }

        /// <summary>The point of this line closest to the other line; false when they are parallel.</summary>
        public bool IntersectWith(Line3d other, ref Point3d intersection)
        {
            Vector3d n = Direction.CrossProduct(other.Direction);
            if (n.IsZeroLength()) return false;
            Vector3d n2 = other.Direction.CrossProduct(n);
            double t = other.Origin.Subtract(Origin).DotProduct(n2) / Direction.DotProduct(n2);
            intersection = new Point3d(Origin).Add(new Vector3d(Direction).Multiply(t));
            return true;
        }

        /// <summary>Where the line meets the curve; only straight segments are intersected here.</summary>
        public bool IntersectWith(Curve3d other, out Point3d[] intersections, Tol tol)
        {
            if (other is Line3d line) return IntersectWith(line, out intersections, tol);
            intersections = new Point3d[0];
            return false;
        }

        /// <summary>The one point both curves pass through (within the tolerance); segments must contain it.</summary>
        public bool IntersectWith(Line3d other, out Point3d[] intersections, Tol tol)
        {
            intersections = new Point3d[0];
            Point3d p = null, q = null;
            if (!IntersectWith(other, ref p) || !other.IntersectWith(this, ref q)) return false;
            if (p.DistanceTo(q) > tol.EqualPoint) return false;
            if (GetClosestPointTo(p).DistanceTo(p) > tol.EqualPoint || other.GetClosestPointTo(p).DistanceTo(p) > tol.EqualPoint) return false;
            intersections = new[] { p };
            return true;
        }

        public override EntityType GetType() => EntityType.kLine;

        public override Point3d GetClosestPointTo(Point3d p)
        {
            Vector3d d = new Vector3d(Direction).Normalize();
            return new Point3d(Origin).Add(d.Multiply(p.Subtract(Origin).DotProduct(new Vector3d(Direction).Normalize())));
        }
    
        public Line3d TransformBy(Matrix3d m)
        {
            Origin = new Point3d(Origin).TransformBy(m);
            Direction = new Vector3d(Direction).TransformBy(m);
            return this;
        }

        public double DistanceTo(Point3d p) => GetClosestPointTo(p).DistanceTo(p);
}
}
