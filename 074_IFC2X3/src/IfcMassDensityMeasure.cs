using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMassDensityMeasure: a real written as its value.
    /// </summary>
    public class IfcMassDensityMeasure : REAL
    {
        public IfcMassDensityMeasure()
        {
        }

        public IfcMassDensityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMassDensityMeasure(double value)
        {
            return new IfcMassDensityMeasure(value);
        }
    }
}
