// Stand-in for the CAD host's data-model API: ConstraintToRebarEdgeProperties, one edge of a target rebar a constraint follows.
namespace Autodesk.Revit.DB.Structure
{
    public class ConstraintToRebarEdgeProperties : APIObject
    {
        public ConstraintToRebarEdgeProperties(Rebar targetRebar, int targetEdgeIndex)
        {
            TargetRebar = targetRebar;
            m_edge = new TargetRebarEdge(targetRebar?.Id ?? ElementId.InvalidElementId, targetEdgeIndex);
        }

        private readonly TargetRebarEdge m_edge;

        internal Rebar TargetRebar { get; }

        /// <summary>The distance from the target edge; its sign gives the side.</summary>
        public double DistanceToTargetRebar { get; set; }

        /// <summary>At no distance, which side of the target edge the bar takes: the edge's positive side when true.</summary>
        public bool UsePositiveDirectionForZeroOffset { get; set; }

        public TargetRebarEdge GetTargetRebarEdge() => m_edge;
    }
}
