using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMagneticFluxDensityMeasure: a real written as its value.
    /// </summary>
    public class IfcMagneticFluxDensityMeasure : REAL
    {
        public IfcMagneticFluxDensityMeasure()
        {
        }

        public IfcMagneticFluxDensityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMagneticFluxDensityMeasure(double value)
        {
            return new IfcMagneticFluxDensityMeasure(value);
        }
    }
}
