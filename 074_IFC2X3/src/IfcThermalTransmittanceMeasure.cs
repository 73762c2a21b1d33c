using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermalTransmittanceMeasure: a real written as its value.
    /// </summary>
    public class IfcThermalTransmittanceMeasure : REAL
    {
        public IfcThermalTransmittanceMeasure()
        {
        }

        public IfcThermalTransmittanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcThermalTransmittanceMeasure(double value)
        {
            return new IfcThermalTransmittanceMeasure(value);
        }
    }
}
