using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLuminousFluxMeasure: a real written as its value.
    /// </summary>
    public class IfcLuminousFluxMeasure : REAL
    {
        public IfcLuminousFluxMeasure()
        {
        }

        public IfcLuminousFluxMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLuminousFluxMeasure(double value)
        {
            return new IfcLuminousFluxMeasure(value);
        }
    }
}
