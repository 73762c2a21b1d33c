// Stand-in for the steel host's modelling API: a weld at a point with its x and y directions.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class WeldPoint : WeldPattern
    {
        public WeldPoint(Point3d point, Vector3d xDirection, Vector3d yDirection)
        {
            Point = new Point3d(point);
        }

        public Point3d Point { get; }

        public override string ToString() => "Weld " + Role + " " + WeldType + " a" + Thickness + " at " + Point;
    }
}
