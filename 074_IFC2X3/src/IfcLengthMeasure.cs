using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLengthMeasure: a real written as its value.
    /// </summary>
    public class IfcLengthMeasure : REAL
    {
        public IfcLengthMeasure()
        {
        }

        public IfcLengthMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLengthMeasure(double value)
        {
            return new IfcLengthMeasure(value);
        }
    }
}
