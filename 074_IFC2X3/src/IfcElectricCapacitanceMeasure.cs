using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricCapacitanceMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricCapacitanceMeasure : REAL
    {
        public IfcElectricCapacitanceMeasure()
        {
        }

        public IfcElectricCapacitanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricCapacitanceMeasure(double value)
        {
            return new IfcElectricCapacitanceMeasure(value);
        }
    }
}
