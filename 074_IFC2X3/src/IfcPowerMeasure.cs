using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPowerMeasure: a real written as its value.
    /// </summary>
    public class IfcPowerMeasure : REAL
    {
        public IfcPowerMeasure()
        {
        }

        public IfcPowerMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPowerMeasure(double value)
        {
            return new IfcPowerMeasure(value);
        }
    }
}
