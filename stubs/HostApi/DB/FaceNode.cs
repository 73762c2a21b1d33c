// Stand-in for the CAD host's data-model API: FaceNode, an exported face.
namespace Autodesk.Revit.DB
{
    public class FaceNode : RenderNode
    {
        private readonly Face m_face;

        public FaceNode(Face face) => m_face = face;

        public Face GetFace() => m_face;
    }
}
