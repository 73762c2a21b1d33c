using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricConductanceMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricConductanceMeasure : REAL
    {
        public IfcElectricConductanceMeasure()
        {
        }

        public IfcElectricConductanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricConductanceMeasure(double value)
        {
            return new IfcElectricConductanceMeasure(value);
        }
    }
}
