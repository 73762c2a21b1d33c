using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcFrequencyMeasure: a real written as its value.
    /// </summary>
    public class IfcFrequencyMeasure : REAL
    {
        public IfcFrequencyMeasure()
        {
        }

        public IfcFrequencyMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcFrequencyMeasure(double value)
        {
            return new IfcFrequencyMeasure(value);
        }
    }
}
