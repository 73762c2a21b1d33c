// Stand-in for the steel host's geometry COM library: the planar polygon interface.
namespace DSCGEOMCOMLib
{
    public interface IAugPolygon3d
    {
        void TransformBy(Matrix3d mTransform);
        void AppendVertex(Point3d ptToAppend);
        void AppendNewVertex(Point3d ptToAppend, vertexInfo info, bool bClose);
        void Reinitialize(bool bClose);
        void GetMomentsOfInertia(out double dIx, out double dIy, out double dIxy, out Point3d ptCentroid);
    }
}
