using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcForceMeasure: a real written as its value.
    /// </summary>
    public class IfcForceMeasure : REAL
    {
        public IfcForceMeasure()
        {
        }

        public IfcForceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcForceMeasure(double value)
        {
            return new IfcForceMeasure(value);
        }
    }
}
