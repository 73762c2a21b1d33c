/*
 * Gives a double its own measure type, so a plain double converts to it implicitly.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLuminousIntensityDistributionMeasure: a real written as its value.
    /// </summary>
    public class IfcLuminousIntensityDistributionMeasure : REAL
    {
        public IfcLuminousIntensityDistributionMeasure()
        {
        }

        public IfcLuminousIntensityDistributionMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// No unit conversion happens here, unlike the length measure: 2.5 becomes a measure whose
        /// Value is exactly 2.5.
        /// </summary>
        public static implicit operator IfcLuminousIntensityDistributionMeasure(double value)
        {
            return new IfcLuminousIntensityDistributionMeasure(value);
        }
    }
}
