// Stand-in for the steel host's managed API: the base of curves.
namespace Autodesk.AdvanceSteel.Geometry
{
    public abstract class Curve3d
    {
        public abstract Point3d GetClosestPointTo(Point3d p);
    }
}
