using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcInductanceMeasure: a real written as its value.
    /// </summary>
    public class IfcInductanceMeasure : REAL
    {
        public IfcInductanceMeasure()
        {
        }

        public IfcInductanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcInductanceMeasure(double value)
        {
            return new IfcInductanceMeasure(value);
        }
    }
}
