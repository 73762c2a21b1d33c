using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMassPerLengthMeasure: a real written as its value.
    /// </summary>
    public class IfcMassPerLengthMeasure : REAL
    {
        public IfcMassPerLengthMeasure()
        {
        }

        public IfcMassPerLengthMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMassPerLengthMeasure(double value)
        {
            return new IfcMassPerLengthMeasure(value);
        }
    }
}
