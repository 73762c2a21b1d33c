using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcIdentifier: a string written quoted.
    /// </summary>
    public class IfcIdentifier : STRING
    {
        public IfcIdentifier()
        {
        }

        public IfcIdentifier(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcIdentifier(string value)
        {
            return new IfcIdentifier(value);
        }
    }
}
