// Stand-in for the steel host's geometry COM library: the vector interface.
namespace DSCGEOMCOMLib
{
    public interface IVector3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        double Length { get; }
        bool IsParallelWith(Vector3d inVect);
        bool IsCodirectionalWith(Vector3d inVect);
        bool IsPerpendicularTo(Vector3d inVect);
        void Create(double dfX, double dfY, double dfZ);
        void TransformBy(Matrix3d TransformationMatrix);
        Vector3d CrossProduct(Vector3d pV);
        double DotProduct(Vector3d pV);
        void Multiply(double dfValue);
        void Normalize();
        void Project(plane projPlane);
        void setFrom(Vector3d targetVect);
        void setFromPoint(Point3d targetPnt);
        double GetAngleWithReference(Vector3d inVect, Vector3d referenceVect);
    }
}
