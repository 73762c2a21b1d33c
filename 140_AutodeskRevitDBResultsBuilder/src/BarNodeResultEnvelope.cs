/*
 * Keeps the running highest and lowest value of one bar result at one position, for one element
 * and load. The constructor sets the starting pair, AddComponenet widens it with each further
 * value and the properties read the current bounds.
 */
namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The envelope of a bar result at one position: the highest and lowest value.
    /// </summary>
    public class BarNodeResultEnvelope : BaseGraph
    {
        private double x;
        private double maxValue;
        private double minValue;
        private LinearResultType type;

        internal BarNodeResultEnvelope(ElementId elementId, ElementId loadId, double x, double maxValue, double minValue, LinearResultType type)
            : base(elementId, loadId)
        {
            this.x = x;
            this.maxValue = maxValue;
            this.minValue = minValue;
            this.type = type;
        }

        internal void AddComponenet(double value)
        {
            // Both tests run for every value. Example: with bounds 2 and 5, adding 7 sets the
            // maximum to 7, then adding -1 sets the minimum to -1. A NaN fails both comparisons
            // and changes nothing.
            if (value > maxValue)
                maxValue = value;
            if (value < minValue)
                minValue = value;
        }

        public double X
        {
            get { return x; }
        }

        public double MaxValue
        {
            get { return maxValue; }
        }

        public double MinValue
        {
            get { return minValue; }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }
    }
}
