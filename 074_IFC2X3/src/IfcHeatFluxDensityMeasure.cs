using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcHeatFluxDensityMeasure: a real written as its value.
    /// </summary>
    public class IfcHeatFluxDensityMeasure : REAL
    {
        public IfcHeatFluxDensityMeasure()
        {
        }

        public IfcHeatFluxDensityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcHeatFluxDensityMeasure(double value)
        {
            return new IfcHeatFluxDensityMeasure(value);
        }
    }
}
