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

        public TargetRebarEdge GetTargetRebarEdge() => m_edge;
    }
}
