using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcNumericMeasure: a real written as its value.
    /// </summary>
    public class IfcNumericMeasure : REAL
    {
        public IfcNumericMeasure()
        {
        }

        public IfcNumericMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcNumericMeasure(double value)
        {
            return new IfcNumericMeasure(value);
        }
    }
}
