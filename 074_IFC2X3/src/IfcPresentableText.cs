/*
 * Wraps a string as a STRING subtype; each constructor and the conversion only set the inherited
 * Value.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPresentableText: a string written quoted.
    /// </summary>
    public class IfcPresentableText : STRING
    {
        public IfcPresentableText()
        {
        }

        public IfcPresentableText(string value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Allows assigning a plain string directly, creating a new instance per assignment.
        /// </summary>
        public static implicit operator IfcPresentableText(string value)
        {
            return new IfcPresentableText(value);
        }
    }
}
