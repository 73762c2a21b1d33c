using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMagneticFluxMeasure: a real written as its value.
    /// </summary>
    public class IfcMagneticFluxMeasure : REAL
    {
        public IfcMagneticFluxMeasure()
        {
        }

        public IfcMagneticFluxMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMagneticFluxMeasure(double value)
        {
            return new IfcMagneticFluxMeasure(value);
        }
    }
}
