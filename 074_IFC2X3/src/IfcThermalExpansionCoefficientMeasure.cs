/*
 * Gives the thermal expansion coefficient its own REAL subtype, so an attribute can demand it by
 * type while a plain double still converts to it implicitly.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermalExpansionCoefficientMeasure: a real written as its value.
    /// </summary>
    public class IfcThermalExpansionCoefficientMeasure : REAL
    {
        public IfcThermalExpansionCoefficientMeasure()
        {
        }

        public IfcThermalExpansionCoefficientMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Each conversion builds a new instance through the double constructor.
        /// </summary>
        public static implicit operator IfcThermalExpansionCoefficientMeasure(double value)
        {
            return new IfcThermalExpansionCoefficientMeasure(value);
        }
    }
}
