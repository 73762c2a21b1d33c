using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermalResistanceMeasure: a real written as its value.
    /// </summary>
    public class IfcThermalResistanceMeasure : REAL
    {
        public IfcThermalResistanceMeasure()
        {
        }

        public IfcThermalResistanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcThermalResistanceMeasure(double value)
        {
            return new IfcThermalResistanceMeasure(value);
        }
    }
}
