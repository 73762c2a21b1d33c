/*
 * Tracks the bounds of one node vector result for an element and load. TopValue holds the highest
 * value seen on each axis and BottomValue the lowest, starting from the pair given to the
 * constructor. AddComponenet widens them with each further vector.
 */
namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The envelope of a node's vector results: the highest and lowest of each component.
    /// </summary>
    public class NodeResultEnvelope : BaseGraph
    {
        private XYZ topValue;
        private XYZ bottomValue;
        private NodeResultType type;

        internal NodeResultEnvelope(ElementId elementId, ElementId loadId, XYZ topValue, XYZ bottomValue, NodeResultType type)
            : base(elementId, loadId)
        {
            this.topValue = topValue;
            this.bottomValue = bottomValue;
            this.type = type;
        }

        internal void AddComponenet(XYZ value)
        {
            // Each axis is compared on its own, so a bound need not equal any single added vector.
            // Example: top (1,5,0) with value (3,2,0) becomes (3,5,0). Math.Max and Math.Min
            // return NaN when either input is NaN, so a NaN component stays.
            topValue = new XYZ(System.Math.Max(topValue.X, value.X), System.Math.Max(topValue.Y, value.Y), System.Math.Max(topValue.Z, value.Z));
            bottomValue = new XYZ(System.Math.Min(bottomValue.X, value.X), System.Math.Min(bottomValue.Y, value.Y), System.Math.Min(bottomValue.Z, value.Z));
        }

        public XYZ TopValue
        {
            get { return topValue; }
        }

        public XYZ BottomValue
        {
            get { return bottomValue; }
        }

        public NodeResultType ResultType
        {
            get { return type; }
        }
    }
}
