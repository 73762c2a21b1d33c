/*
 * Gives a real its own defined type, adding only constructors and a conversion while value storage
 * and output stay with REAL.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcModulusOfRotationalSubgradeReactionMeasure: a real written as its value.
    /// </summary>
    public class IfcModulusOfRotationalSubgradeReactionMeasure : REAL
    {
        public IfcModulusOfRotationalSubgradeReactionMeasure()
        {
        }

        public IfcModulusOfRotationalSubgradeReactionMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Each implicit conversion from a double allocates a new instance that holds that number.
        /// </summary>
        public static implicit operator IfcModulusOfRotationalSubgradeReactionMeasure(double value)
        {
            return new IfcModulusOfRotationalSubgradeReactionMeasure(value);
        }
    }
}
