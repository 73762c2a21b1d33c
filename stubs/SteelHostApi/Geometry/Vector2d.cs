// Stand-in for the steel host's managed API: a 2D vector.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Vector2d
    {
        public double x;
        public double y;

        public Vector2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
