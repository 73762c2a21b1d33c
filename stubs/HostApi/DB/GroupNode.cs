// Stand-in for the CAD host's data-model API: GroupNode, an exported node with a transform.
namespace Autodesk.Revit.DB
{
    public abstract class GroupNode : RenderNode
    {
        private readonly Transform m_transform;

        protected GroupNode(Transform transform) => m_transform = transform;

        public Transform GetTransform() => m_transform;
    }
}
