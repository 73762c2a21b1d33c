using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcHeatingValueMeasure: a real written as its value.
    /// </summary>
    public class IfcHeatingValueMeasure : REAL
    {
        public IfcHeatingValueMeasure()
        {
        }

        public IfcHeatingValueMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcHeatingValueMeasure(double value)
        {
            return new IfcHeatingValueMeasure(value);
        }
    }
}
