using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPositiveRatioMeasure: a IfcRatioMeasure with the same value form.
    /// </summary>
    public class IfcPositiveRatioMeasure : IfcRatioMeasure
    {
        public IfcPositiveRatioMeasure()
        {
        }

        public IfcPositiveRatioMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPositiveRatioMeasure(double value)
        {
            return new IfcPositiveRatioMeasure(value);
        }
    }
}
