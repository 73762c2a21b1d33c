using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPositiveLengthMeasure: a IfcLengthMeasure with the same value form.
    /// </summary>
    public class IfcPositiveLengthMeasure : IfcLengthMeasure
    {
        public IfcPositiveLengthMeasure()
        {
        }

        public IfcPositiveLengthMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPositiveLengthMeasure(double value)
        {
            return new IfcPositiveLengthMeasure(value);
        }
    }
}
