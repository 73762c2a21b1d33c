// Stand-in for the CAD host's data-model API: PlanarFace.
namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        public PlanarFace(Mesh mesh) : base(mesh)
        {
        }

        public XYZ FaceNormal => ComputeNormal(null);
    }
}
