// Stand-in for the steel host's geometry COM library: the point interface.
namespace DSCGEOMCOMLib
{
    public interface IPoint3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        double DistanceTo(Point3d target);
        Vector3d Subtract(Point3d Subtracter);
        void Create(double dfX, double dfY, double dfZ);
        void Add(Vector3d VectorToAdd);
        void TransformBy(Matrix3d TransformMatrix);
        void Project(plane targetPlane, Vector3d projDir);
        void orthoProject(plane targetPlane);
        void setFrom(Point3d targetPnt);
    }
}
