using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTextAlignment: a string written quoted.
    /// </summary>
    public class IfcTextAlignment : STRING
    {
        public IfcTextAlignment()
        {
        }

        public IfcTextAlignment(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTextAlignment(string value)
        {
            return new IfcTextAlignment(value);
        }
    }
}
