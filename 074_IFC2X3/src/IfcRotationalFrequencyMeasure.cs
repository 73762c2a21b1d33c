using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcRotationalFrequencyMeasure: a real written as its value.
    /// </summary>
    public class IfcRotationalFrequencyMeasure : REAL
    {
        public IfcRotationalFrequencyMeasure()
        {
        }

        public IfcRotationalFrequencyMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcRotationalFrequencyMeasure(double value)
        {
            return new IfcRotationalFrequencyMeasure(value);
        }
    }
}
