// Stand-in for the steel host's geometry COM library: a line segment between two points.
namespace DSCGEOMCOMLib
{
    public class LineSeg3d : Line3d
    {
        public void CreateFromPoints_2(Point3d StartPoint, Point3d EndPoint) => CreateFromPoints(StartPoint, EndPoint);
    }
}
