// Stand-in for the steel host's managed API: the base of curves (kind, ends, closest point).
namespace Autodesk.AdvanceSteel.Geometry
{
    public abstract class Curve3d
    {
        public enum EntityType
        {
            kLine,
            kLineSegment,
            kRay,
            kCircArc,
            kPolyline
        }

        public new abstract EntityType GetType();

        public abstract Point3d GetClosestPointTo(Point3d p);

        public virtual bool HasStartPoint(out Point3d start)
        {
            start = null;
            return false;
        }

        public virtual bool HasEndPoint(out Point3d end)
        {
            end = null;
            return false;
        }
    
        /// <summary>True (with the plane) when the curve lies in a plane; a line lies in many, the one through z is given.</summary>
        public virtual bool IsPlanar(out Plane plane)
        {
            Polyline3d poly = GetPolyline3d();
            Point3d[] v = poly.Vertices;
            plane = null;
            if (v.Length == 0) return false;
            Vector3d n = poly.Normal;
            plane = new Plane(v[0], n);
            foreach (Point3d p in v)
                if (plane.DistanceTo(p) > 1e-6) { plane = null; return false; }
            return true;
        }

        /// <summary>The curve as a polyline through its start and end (a polyline gives itself).</summary>
        public virtual Polyline3d GetPolyline3d()
        {
            var poly = new Polyline3d();
            Point3d p;
            if (HasStartPoint(out p)) poly.Append(p);
            if (HasEndPoint(out p)) poly.Append(p);
            return poly;
        }
}
}
