using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTemperatureGradientMeasure: a real written as its value.
    /// </summary>
    public class IfcTemperatureGradientMeasure : REAL
    {
        public IfcTemperatureGradientMeasure()
        {
        }

        public IfcTemperatureGradientMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTemperatureGradientMeasure(double value)
        {
            return new IfcTemperatureGradientMeasure(value);
        }
    }
}
