// Stand-in for the CAD host's data-model API: TargetHostEdgeAndTransform, the host edge a rebar constraint targets and where it is.
namespace Autodesk.Revit.DB.Structure
{
    public class TargetHostEdgeAndTransform : APIObject
    {
        private readonly Edge m_edge;
        private readonly Transform m_transform;

        internal TargetHostEdgeAndTransform(Edge edge, Transform transform)
        {
            m_edge = edge;
            m_transform = transform;
        }

        public Edge GetTargetHostEdge() => m_edge;

        public Transform GetHostEdgeTransform() => m_transform;
    }
}
