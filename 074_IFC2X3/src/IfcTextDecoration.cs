using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTextDecoration: a string written quoted.
    /// </summary>
    public class IfcTextDecoration : STRING
    {
        public IfcTextDecoration()
        {
        }

        public IfcTextDecoration(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTextDecoration(string value)
        {
            return new IfcTextDecoration(value);
        }
    }
}
