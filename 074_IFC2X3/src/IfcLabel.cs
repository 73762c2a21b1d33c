using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLabel: a string written quoted.
    /// </summary>
    public class IfcLabel : STRING
    {
        public IfcLabel()
        {
        }

        public IfcLabel(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLabel(string value)
        {
            return new IfcLabel(value);
        }
    }
}
