/*
 * Holds one dimension's values: a parameter id, a direction vector and, for each end, a vertex id,
 * edge id, reference type and edge reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ReinforcementUtilities
{
    public struct ListeningDimensionInfo
    {
        public ElementId paramId;
        public int vertexIdAtStart;
        public int vertexIdAtEnd;
        public int edgeIdAtStart;
        public int edgeIdAtEnd;
        public XYZ dimDir;
        public RebarShapeSegmentEndReferenceType refTypeAtStart;
        public RebarShapeSegmentEndReferenceType refTypeAtEnd;
        public int refOnEgdeAtStart;
        public int refOnEgdeAtEnd;
    }
}
