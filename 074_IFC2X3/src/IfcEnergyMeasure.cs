using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcEnergyMeasure: a real written as its value.
    /// </summary>
    public class IfcEnergyMeasure : REAL
    {
        public IfcEnergyMeasure()
        {
        }

        public IfcEnergyMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcEnergyMeasure(double value)
        {
            return new IfcEnergyMeasure(value);
        }
    }
}
