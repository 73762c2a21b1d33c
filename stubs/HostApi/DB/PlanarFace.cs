// Stand-in for the CAD host's data-model API: PlanarFace.
namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        public PlanarFace(Mesh mesh) : base(mesh)
        {
        }

        public XYZ FaceNormal => ComputeNormal(null);

        /// <summary>A point on the face: its first vertex.</summary>
        public XYZ Origin => Triangulate().Vertices.Count > 0 ? Triangulate().Vertices[0] : XYZ.Zero;
    }
}
