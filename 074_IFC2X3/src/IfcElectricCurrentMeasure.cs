using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricCurrentMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricCurrentMeasure : REAL
    {
        public IfcElectricCurrentMeasure()
        {
        }

        public IfcElectricCurrentMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricCurrentMeasure(double value)
        {
            return new IfcElectricCurrentMeasure(value);
        }
    }
}
