using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTorqueMeasure: a real written as its value.
    /// </summary>
    public class IfcTorqueMeasure : REAL
    {
        public IfcTorqueMeasure()
        {
        }

        public IfcTorqueMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTorqueMeasure(double value)
        {
            return new IfcTorqueMeasure(value);
        }
    }
}
