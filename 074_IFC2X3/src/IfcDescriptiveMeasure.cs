/*
 * Wraps a plain string as this measure type, so a string literal converts to it implicitly.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDescriptiveMeasure: a string written quoted.
    /// </summary>
    public class IfcDescriptiveMeasure : STRING
    {
        public IfcDescriptiveMeasure()
        {
        }

        public IfcDescriptiveMeasure(string value)
        {
            this.Value = value;
        }

        /// <summary>
        /// A null string still produces a new instance, one whose Value is null.
        /// </summary>
        public static implicit operator IfcDescriptiveMeasure(string value)
        {
            return new IfcDescriptiveMeasure(value);
        }
    }
}
