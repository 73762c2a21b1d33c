namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// A bar result at one position along the bar (a node or a reaction).
    /// </summary>
    public class BarNodeResult : BaseGraph
    {
        private double x;
        private double value;
        private LinearResultType type;

        internal BarNodeResult(ElementId elementId, ElementId loadId, double x, double value, LinearResultType type)
            : base(elementId, loadId)
        {
            this.x = x;
            this.value = value;
            this.type = type;
        }

        public double X
        {
            get { return x; }
        }

        public double Value
        {
            get { return value; }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }
    }
}
