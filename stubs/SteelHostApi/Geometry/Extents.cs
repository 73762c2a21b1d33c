// Stand-in for the steel host's managed API: an axis-aligned box.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Extents
    {
        public Extents(Point3d minPoint, Point3d maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }
}
