/*
 * Wraps a string as a distinct defined type, and the implicit conversion lets a plain string be
 * assigned wherever an IfcTextTransformation is expected.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTextTransformation: a string written quoted.
    /// </summary>
    public class IfcTextTransformation : STRING
    {
        public IfcTextTransformation()
        {
        }

        public IfcTextTransformation(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTextTransformation(string value)
        {
            return new IfcTextTransformation(value);
        }
    }
}
