/*
 * Gives a real value its own defined type. It adds only constructors and a conversion, so value
 * storage and output come from REAL.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcModulusOfLinearSubgradeReactionMeasure: a real written as its value.
    /// </summary>
    public class IfcModulusOfLinearSubgradeReactionMeasure : REAL
    {
        public IfcModulusOfLinearSubgradeReactionMeasure()
        {
        }

        public IfcModulusOfLinearSubgradeReactionMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// A plain double converts implicitly, and each conversion creates a new instance.
        /// </summary>
        public static implicit operator IfcModulusOfLinearSubgradeReactionMeasure(double value)
        {
            return new IfcModulusOfLinearSubgradeReactionMeasure(value);
        }
    }
}
