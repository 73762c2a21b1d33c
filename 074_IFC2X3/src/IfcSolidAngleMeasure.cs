using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSolidAngleMeasure: a real written as its value.
    /// </summary>
    public class IfcSolidAngleMeasure : REAL
    {
        public IfcSolidAngleMeasure()
        {
        }

        public IfcSolidAngleMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSolidAngleMeasure(double value)
        {
            return new IfcSolidAngleMeasure(value);
        }
    }
}
