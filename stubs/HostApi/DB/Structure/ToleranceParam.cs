// Stand-in for the CAD host's data-model API: ToleranceParam, one automation tolerance with its range.
namespace Autodesk.Revit.DB.Structure
{
    public class ToleranceParam
    {
        public ToleranceParam(double value, double minValue, double maxValue, ToleranceType type)
        {
            Value = value;
            MinValue = minValue;
            MaxValue = maxValue;
            Type = type;
        }

        public double Value { get; set; }

        public double MinValue { get; }

        public double MaxValue { get; }

        public ToleranceType Type { get; }
    }
}
