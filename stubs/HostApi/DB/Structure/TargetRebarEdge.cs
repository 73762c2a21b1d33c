// Stand-in for the CAD host's data-model API: TargetRebarEdge, an edge of a target rebar by its index.
namespace Autodesk.Revit.DB.Structure
{
    public class TargetRebarEdge : APIObject
    {
        internal TargetRebarEdge(ElementId targetRebarId, int targetEdgeIndex)
        {
            TargetRebarId = targetRebarId;
            TargetEdgeIndex = targetEdgeIndex;
        }

        public ElementId TargetRebarId { get; }

        public int TargetEdgeIndex { get; }
    }
}
