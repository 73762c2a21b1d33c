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

        /// <summary>A model value in the standard unit, converted through UnitsManager when one exists.</summary>
        public static implicit operator IfcPositiveLengthMeasure(double value)
        {
            return new IfcPositiveLengthMeasure(UnitsManager.Instance != null ? UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(value) : value);
        }
    }
}
