using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLogical: a logical written as .T., .F. or .U.
    /// </summary>
    public class IfcLogical : LOGICAL
    {
        public IfcLogical()
        {
        }

        public IfcLogical(bool value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLogical(bool value)
        {
            return new IfcLogical(value);
        }
    }
}
