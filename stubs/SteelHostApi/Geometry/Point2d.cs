// Stand-in for the steel host's managed API: a 2D point.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Point2d
    {
        public double x;
        public double y;

        public Point2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
