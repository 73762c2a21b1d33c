using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricResistanceMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricResistanceMeasure : REAL
    {
        public IfcElectricResistanceMeasure()
        {
        }

        public IfcElectricResistanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricResistanceMeasure(double value)
        {
            return new IfcElectricResistanceMeasure(value);
        }
    }
}
