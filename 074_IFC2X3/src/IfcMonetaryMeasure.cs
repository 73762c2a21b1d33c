using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMonetaryMeasure: a real written as its value.
    /// </summary>
    public class IfcMonetaryMeasure : REAL
    {
        public IfcMonetaryMeasure()
        {
        }

        public IfcMonetaryMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMonetaryMeasure(double value)
        {
            return new IfcMonetaryMeasure(value);
        }
    }
}
