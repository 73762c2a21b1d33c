namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// A vector result at a node (force, moment, displacement or rotation).
    /// </summary>
    public class NodeResult : BaseGraph
    {
        private XYZ value;
        private NodeResultType type;

        internal NodeResult(ElementId elementId, ElementId loadId, double x, double y, double z, NodeResultType type)
            : base(elementId, loadId)
        {
            value = new XYZ(x, y, z);
            this.type = type;
        }

        public XYZ Value
        {
            get { return value; }
        }

        public NodeResultType ResultType
        {
            get { return type; }
        }
    }
}
