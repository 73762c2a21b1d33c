using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricChargeMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricChargeMeasure : REAL
    {
        public IfcElectricChargeMeasure()
        {
        }

        public IfcElectricChargeMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricChargeMeasure(double value)
        {
            return new IfcElectricChargeMeasure(value);
        }
    }
}
