using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcNormalisedRatioMeasure: a IfcRatioMeasure with the same value form.
    /// </summary>
    public class IfcNormalisedRatioMeasure : IfcRatioMeasure
    {
        public IfcNormalisedRatioMeasure()
        {
        }

        public IfcNormalisedRatioMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcNormalisedRatioMeasure(double value)
        {
            return new IfcNormalisedRatioMeasure(value);
        }
    }
}
