// Stand-in for the CAD host's data-model API: RebarShapeListeningDimension, a dimension of a shape with the vertices, edges and references at its two ends.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeListeningDimension : APIObject
    {
        private readonly ElementId m_paramId;
        private readonly XYZ m_direction;
        private readonly int[] m_vertices, m_edges, m_ends;
        private readonly RebarShapeSegmentEndReferenceType[] m_referenceTypes;

        internal RebarShapeListeningDimension(ElementId paramId, XYZ direction, int[] vertices, int[] edges, RebarShapeSegmentEndReferenceType[] referenceTypes, int[] ends)
        {
            (m_paramId, m_direction, m_vertices, m_edges, m_referenceTypes, m_ends) = (paramId, direction, vertices, edges, referenceTypes, ends);
        }

        public ElementId GetParamId() => m_paramId;

        public XYZ GetDir() => m_direction;

        public int GetVertexId(int end) => m_vertices[end];

        public int GetEdgeId(int end) => m_edges[end];

        public RebarShapeSegmentEndReferenceType GetEndRefType(int end) => m_referenceTypes[end];

        public int GetEnd(int end) => m_ends[end];
    }
}
