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
    }
}
