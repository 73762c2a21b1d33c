using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermalConductivityMeasure: a real written as its value.
    /// </summary>
    public class IfcThermalConductivityMeasure : REAL
    {
        public IfcThermalConductivityMeasure()
        {
        }

        public IfcThermalConductivityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcThermalConductivityMeasure(double value)
        {
            return new IfcThermalConductivityMeasure(value);
        }
    }
}
