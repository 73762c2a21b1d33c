using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLinearForceMeasure: a real written as its value.
    /// </summary>
    public class IfcLinearForceMeasure : REAL
    {
        public IfcLinearForceMeasure()
        {
        }

        public IfcLinearForceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLinearForceMeasure(double value)
        {
            return new IfcLinearForceMeasure(value);
        }
    }
}
