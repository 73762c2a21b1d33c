using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcIntegerCountRateMeasure: a real written as its value.
    /// </summary>
    public class IfcIntegerCountRateMeasure : REAL
    {
        public IfcIntegerCountRateMeasure()
        {
        }

        public IfcIntegerCountRateMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcIntegerCountRateMeasure(double value)
        {
            return new IfcIntegerCountRateMeasure(value);
        }
    }
}
