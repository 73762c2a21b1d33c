using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcElectricVoltageMeasure: a real written as its value.
    /// </summary>
    public class IfcElectricVoltageMeasure : REAL
    {
        public IfcElectricVoltageMeasure()
        {
        }

        public IfcElectricVoltageMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcElectricVoltageMeasure(double value)
        {
            return new IfcElectricVoltageMeasure(value);
        }
    }
}
