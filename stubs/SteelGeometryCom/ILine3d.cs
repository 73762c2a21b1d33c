// Stand-in for the steel host's geometry COM library: the line interface.
namespace DSCGEOMCOMLib
{
    public interface ILine3d
    {
        Point3d Origin { get; }
        Vector3d Direction { get; }
        void CreateFromVectorAndPoint(Point3d inPoint, Vector3d inVect);
        void CreateFromPoints(Point3d firstPt, Point3d secondPt);
    }
}
