// Stand-in for the steel host's managed API: a plane through a point with a normal.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Plane
    {
        public Plane(double originZ, Vector3d normal) : this(new Point3d(0, 0, originZ), normal)
        {
        }

        public Plane(Point3d pointOnPlane, Vector3d normal)
        {
            PointOnPlane = new Point3d(pointOnPlane);
            Normal = new Vector3d(normal).Normalize();
        }

        /// <summary>The plane through the point spanned by the two vectors.</summary>
        public Plane(Point3d pointOnPlane, Vector3d u, Vector3d v) : this(pointOnPlane, u.CrossProduct(v))
        {
        }

        public static Plane kXYPlane => new Plane(new Point3d(), Vector3d.kZAxis);

        public double OriginZ => PointOnPlane.z;
        public Vector3d Normal { get; private set; }
        public Point3d PointOnPlane { get; private set; }
        public Point3d Origin => PointOnPlane;

        public double DistanceTo(Point3d p) => System.Math.Abs(p.Subtract(PointOnPlane).DotProduct(Normal));

        public bool IsParallel(Plane other, Tol tol) => Normal.IsParallelTo(other.Normal, tol);

        /// <summary>Where the line crosses the plane; false when it runs parallel to it.</summary>
        public bool IntersectWith(Line3d line, out Point3d intersection, Tol tol)
        {
            intersection = null;
            return line.IntersectWith(this, ref intersection);
        }

        /// <summary>Where a line segment (or line) crosses the plane.</summary>
        public bool IntersectWith(Curve3d curve, ref Point3d[] intersections, Tol tol)
        {
            Point3d hit = null;
            if (!(curve is Line3d line) || !line.IntersectWith(this, ref hit)) return false;
            if (curve is LineSeg3d seg && hit.DistanceTo(seg.GetClosestPointTo(hit)) > tol.EqualPoint) return false;
            intersections = new[] { hit };
            return true;
        }

        public Plane TransformBy(Matrix3d m)
        {
            PointOnPlane = new Point3d(PointOnPlane).TransformBy(m);
            Normal = new Vector3d(Normal).TransformBy(m).Normalize();
            return this;
        }
    
        public Plane(Plane other) : this(new Point3d(other.PointOnPlane), new Vector3d(other.Normal))
        {
        }

        /// <summary>A coordinate system on the plane: origin at its point, z along its normal.</summary>
        public void GetCoordSystem(out Point3d origin, out Vector3d xAxis, out Vector3d yAxis, out Vector3d zAxis)
        {
            origin = new Point3d(PointOnPlane);
            zAxis = new Vector3d(Normal);
            xAxis = zAxis.GetPerpVector().Normalize();
            yAxis = zAxis.CrossProduct(xAxis).Normalize();
        }

        /// <summary>The same plane with the same orientation, within the tolerance.</summary>
        public bool IsEqualTo(Plane other, Tol tol) => Normal.IsCodirectionalTo(other.Normal, tol) && DistanceTo(other.PointOnPlane) <= tol.EqualPoint;

        public double GetSignedDistanceTo(Point3d p) => p.Subtract(PointOnPlane).DotProduct(Normal);
}
}
