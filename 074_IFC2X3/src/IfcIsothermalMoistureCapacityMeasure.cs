/*
 * Wraps a double in its own measure type, keeping it in the inherited Value.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcIsothermalMoistureCapacityMeasure: a real written as its value.
    /// </summary>
    public class IfcIsothermalMoistureCapacityMeasure : REAL
    {
        public IfcIsothermalMoistureCapacityMeasure()
        {
        }

        public IfcIsothermalMoistureCapacityMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Lets a plain double, say 0.25, be assigned directly; the value is stored unchanged, with
        /// no unit conversion.
        /// </summary>
        public static implicit operator IfcIsothermalMoistureCapacityMeasure(double value)
        {
            return new IfcIsothermalMoistureCapacityMeasure(value);
        }
    }
}
